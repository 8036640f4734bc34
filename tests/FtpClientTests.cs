/*
 * Runs the FTP client against the live server from the FtpServer fixture, which xUnit creates once
 * and shares with every test in the class. All tests therefore write into one served folder, and
 * each uses its own file names. Every call builds a fresh client for one remote name. Results are
 * checked through return values and GetLastResponse, and directly in the fixture's Root folder.
 */
extern alias part007;
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using Xunit;
using CFtpClient = part007::CFtpClient;

public class FtpClientTests : IClassFixture<FtpServer>
{
    private readonly FtpServer m_server;

    public FtpClientTests(FtpServer server) { m_server = server; }

    /// <summary>
    /// An empty name gives the URL of the served folder itself, which the listing calls use.
    /// </summary>
    private CFtpClient Client(string name) => new CFtpClient(m_server.Url(name), "user", "secret");

    /// <summary>
    /// Each call gets a new temporary file, so one test can upload several contents.
    /// </summary>
    private string Local(string text)
    {
        string path = Path.GetTempFileName();
        File.WriteAllText(path, text);
        return path;
    }

    [Fact]
    public void UploadThenListNamesAndDetails()
    {
        var upload = Client("a.txt");
        Assert.True(upload.UploadFileOnServer(Local("hello")));
        // Uploading again to a name that exists fails, and the response then starts with the
        // handler prefix checked next.
        Assert.False(upload.UploadFileOnServer(Local("again")));
        Assert.StartsWith("Generic Exception Handler: ", upload.GetLastResponse());
        Assert.True(Client("b.txt").UploadFileOnServer(Local("world!")));
        // A symbolic link in the folder gives the listing a 'link -> a.txt' line; WaitForExit
        // makes sure the link exists before listing.
        Process.Start("ln", "-s a.txt " + Path.Combine(m_server.Root, "link")).WaitForExit();
        // The failed second upload left the first content in place.
        Assert.Equal("hello", File.ReadAllText(Path.Combine(m_server.Root, "a.txt")));

        string[] names = null;
        Assert.True(Client("").ListDirectory(ref names));
        Assert.Contains("a.txt", names);
        Assert.Contains("b.txt", names);

        string[] details = null;
        Assert.True(Client("").ListDirectoryDetails(ref details));
        string line = details.Single(d => d.EndsWith("b.txt"));
        var record = Client("").ParseFileStructFromUnixStyleRecord(line);
        Assert.Equal("b.txt", record.Name);
        // b.txt holds 'world!', six bytes; characters 1 to 9 of a Unix-style line are the
        // permissions after the type character.
        Assert.Equal("6", record.FileSize);
        Assert.Equal(line.Substring(1, 9), record.Permissions);
        // The file was written moments ago, so its parsed time must fall within the last two
        // minutes, compared in UTC.
        Assert.InRange((DateTime)record.LastModifiedDate, DateTime.UtcNow.AddMinutes(-2), DateTime.UtcNow);
        Assert.False(record.IsDirectory);
        // The link's line parses to null, not a record.
        Assert.Null(Client("").ParseFileStructFromUnixStyleRecord(details.Single(d => d.Contains("link -> a.txt"))));
    }

    [Fact]
    public unsafe void AppendWholeAndFromOffset()
    {
        Assert.True(Client("log.txt").UploadFileOnServer(Local("one;")));
        Assert.True(Client("log.txt").AppendFileOnServer(Local("two;")));
        // Offset 5 skips 'skip;', so 'one;' + 'two;' + 'three;' gives 'one;two;three;'; offset 0
        // fails and changes nothing.
        Assert.True(Client("log.txt").AppendFileOnServer(Local("skip;three;"), 5));
        Assert.False(Client("log.txt").AppendFileOnServer(Local("none"), 0));
        Assert.Equal("one;two;three;", File.ReadAllText(Path.Combine(m_server.Root, "log.txt")));
        string latin1 = Local("");
        // The raw bytes must arrive unchanged: two whole appends, then, from offset 2, only the
        // last two bytes.
        File.WriteAllBytes(latin1, new byte[] { 0x32, 0x35, 0xB0, 0x43 });
        Assert.True(Client("temp.txt").UploadFileOnServer(latin1));
        Assert.True(Client("temp.txt").AppendFileOnServer(latin1));
        Assert.True(Client("temp.txt").AppendFileOnServer(latin1, 2));
        Assert.Equal(new byte[] { 0x32, 0x35, 0xB0, 0x43, 0x32, 0x35, 0xB0, 0x43, 0xB0, 0x43 },
            File.ReadAllBytes(Path.Combine(m_server.Root, "temp.txt")));

        long size;
        Assert.True(Client("log.txt").GetFileSize(&size));
        // 14 is the length of 'one;two;three;'.
        Assert.Equal(14, size);
        Assert.True(Client("log.txt").IsFtpFileExists(&size));
    }

    [Fact]
    public void RenameAndDelete()
    {
        Assert.True(Client("old.txt").UploadFileOnServer(Local("x")));
        var rename = Client("old.txt");
        Assert.True(rename.RenameFileOnServer("new.txt"));
        Assert.Equal("Rename status: RENAME command successful.", rename.GetLastResponse());
        Assert.True(File.Exists(Path.Combine(m_server.Root, "new.txt")));
        Assert.True(Client("new.txt").DeleteFileOnServer());
        Assert.False(File.Exists(Path.Combine(m_server.Root, "new.txt")));
    }

    [Fact]
    public unsafe void MissingFileReportsServerError()
    {
        var client = Client("missing.txt");
        long size;
        Assert.False(client.IsFtpFileExists(&size));
        Assert.Equal(-1, size);
        Assert.Contains("Status Code: ActionNotTakenFileUnavailable", client.GetLastResponse());
        Assert.False(Client("missing.txt").DeleteFileOnServer());
        Assert.False(Client("missing.txt").RenameFileOnServer("x.txt"));
    }

    [Fact]
    public void EmptyListingGivesNoEntries()
    {
        Directory.CreateDirectory(Path.Combine(m_server.Root, "empty"));
        string[] names = { "kept" };
        Assert.True(Client("empty/").ListDirectory(ref names));
        Assert.Empty(names);
    }
}
