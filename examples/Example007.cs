/*
 * Takes a folder URL, user and password, writes a temporary file holding the UTC time, and uses a
 * separate CFtpClient for each remote path: one uploads the file, one lists the folder into a ref
 * array, and one asks whether a missing file exists and its size, then prints the server's last
 * response.
 */
extern alias part007;
using System;
using System.IO;
using CFtpClient = part007::CFtpClient;

/// <summary>
/// 007: upload a file made here, list the folder, then ask the size of a file that isn't there.
/// </summary>
static class Example007
{
    public static unsafe int Run(string[] args)
    {
        // Fewer than three arguments throws; the folder must end in "/" because file names are
        // appended to it directly.
        string folder = args[0], user = args[1], password = args[2];
        string local = Path.GetTempFileName();
        File.WriteAllText(local, "launch 1 at " + DateTime.UtcNow.ToString("u") + "\n");

        var upload = new CFtpClient(folder + "report.txt", user, password);
        Console.WriteLine("upload report.txt: " + upload.UploadFileOnServer(local));

        string[] names = new string[0];
        var list = new CFtpClient(folder, user, password);
        Console.WriteLine("list: " + list.ListDirectory(ref names));
        foreach (string name in names)
            Console.WriteLine("  " + name);

        long size;
        var missing = new CFtpClient(folder + "missing.txt", user, password);
        // size is passed by address so IsFtpFileExists can write it.
        Console.WriteLine("missing.txt exists: " + missing.IsFtpFileExists(&size) + ", size " + size);
        Console.WriteLine(missing.GetLastResponse());
        File.Delete(local);
        return 0;
    }
}
