/*
 * Wraps one FtpWebRequest for a single remote path to upload, append, rename, delete, size or list
 * that path, and parses Unix-style listing lines into FileStruct records. The constructor builds
 * the request with credentials and binary, active-mode, no-timeout settings. Most operations set
 * Method, send any body, then call GetFtpResponse, which stores the response and its status code
 * in fields that the operation tests. Failures inside the operations' try blocks are caught, their
 * text kept in m_sLastResponse for GetLastResponse, and false is returned.
 */
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Collections.Generic;
using System.Globalization;
using System.Threading;

/// <summary>
/// One parsed listing entry, filled by ParseFileStructFromUnixStyleRecord.
/// </summary>
class FileStruct
{
    public bool IsDirectory;
    public string Permissions;
    /// <summary>
    /// The size digits as text, not converted to a number.
    /// </summary>
    public string FileSize;
    /// <summary>
    /// Holds a boxed DateTime from the parse; callers unbox it to read the date.
    /// </summary>
    public System.ValueType LastModifiedDate;
    public string Name;
}  

/// <summary>
/// Every operation sets Method on the single request built in the constructor, then reads the
/// outcome from m_LastStatusCode and m_sLastResponse. The request serves one operation: a later one
/// on the same client returns false.
/// </summary>
class CFtpClient : IDisposable
{
    /// <summary>
    /// Built once in the constructor; each request operation sets its Method on it and submits it.
    /// </summary>
    private FtpWebRequest m_ftpRequest;
    /// <summary>
    /// Last response obtained; operations close it only on their success path.
    /// </summary>
    private FtpWebResponse m_ftpResponse;

    private string m_sLastResponse;
    /// <summary>
    /// Status of the last reply received. It stays FtpStatusCode.Undefined (0) until a reply
    /// arrives, and keeps its earlier value when a call fails before a reply.
    /// </summary>
    private FtpStatusCode m_LastStatusCode;
   
    public CFtpClient(string sRemotePath,
                      string sFtpUser,
                      string sFtpPassword)
    {
        // A malformed path throws UriFormatException here, before any field is set.
        Uri url = new Uri(sRemotePath);

        // Any other scheme leaves m_ftpRequest null, so each operation then fails when it assigns
        // Method.
        if (url.Scheme == Uri.UriSchemeFtp)
        {
            m_ftpRequest = WebRequest.Create(url) as FtpWebRequest;
            m_ftpRequest.Credentials = new NetworkCredential(sFtpUser, sFtpPassword);

            // Enforce binary transfers.
            m_ftpRequest.UseBinary = true;

            // Leave the connection open between uploads.
            m_ftpRequest.KeepAlive = true;

            // Active mode: the server opens the data connection back to this machine.
            m_ftpRequest.UsePassive = false;

            // GetRequestStream and GetResponse wait with no time limit.
            m_ftpRequest.Timeout = Timeout.Infinite;
        }
    }
    /// <summary>
    /// Leaves m_ftpRequest null, the same as a non-FTP path.
    /// </summary>
    public CFtpClient()
    {
    }

    public string GetLastResponse()
    {
        return m_sLastResponse;
    }

    public FtpStatusCode GetLastStatusCode()
    {
        return m_LastStatusCode;
    }

    public bool UploadFileOnServer(string sFileName)
    {
        bool success = false;

        try
        {
            m_ftpRequest.Method = WebRequestMethods.Ftp.UploadFile;
            FileStream fileStream = File.OpenRead(sFileName);
            // ContentLength is set before GetRequestStream opens the data connection.
            m_ftpRequest.ContentLength = fileStream.Length;

            // Example: a 5000-byte file is read as 2048, 2048 and 904 bytes, then a read of 0
            // writes nothing and ends the loop.
            int iBufferSize = 2048;
            byte[] byteBuffer = new byte[iBufferSize];
            int read;
            var requestStream = m_ftpRequest.GetRequestStream();

            do
            {
                read = fileStream.Read(byteBuffer, 0, iBufferSize);
                requestStream.Write(byteBuffer, 0, read);
            } while (read != 0);

            fileStream.Close();
            // Closing the request stream finishes the upload, so the reply is read only after it.
            requestStream.Close();
            GetFtpResponse();

            FtpStatusCode code = m_LastStatusCode;

            // A 200 or 226 reply counts as success; any other code returns false.
            if ((code == FtpStatusCode.CommandOK) ||
                (code == FtpStatusCode.ClosingData))
            {
                m_ftpResponse.Close();
                success = true;
            }
        }
        catch (Exception ex)
        {
            m_sLastResponse = "Generic Exception Handler: " + ex.Message;

            if (ex is IDisposable)
                ((IDisposable)ex).Dispose();
        }

        return success;
    }

    /// <summary>
    /// Sends the local file from byte offset onward with APPE to the constructor's path. An offset
    /// of zero or less returns false without contacting the server; an offset at or past the file's
    /// end sends an empty body.
    /// </summary>
    public bool AppendFileOnServer(string sFileName,
                                   long offset)
    {
        byte[] bufferCache;
        StreamReader cacheReader;
        Stream stream;
        bool success = false;

        if (offset > 0)
        {
            m_ftpRequest.Method = WebRequestMethods.Ftp.AppendFile;
            try
            {
                // The StreamReader is used only for its BaseStream, so no text decoding takes
                // place.
                cacheReader = new StreamReader(sFileName);
                // The seek comes before the first read, so the bytes are read from offset.
                cacheReader.BaseStream.Seek(offset, SeekOrigin.Begin);

                // The bytes go as they are, so a 1000-byte file at offset 400 sends 600 bytes.
                MemoryStream cache = new MemoryStream();
                cacheReader.BaseStream.CopyTo(cache);
                bufferCache = cache.ToArray();

                cacheReader.Close();

                m_ftpRequest.ContentLength = bufferCache.Length;
                // Writing the buffer at end of the file
                stream = m_ftpRequest.GetRequestStream();
                stream.Write(bufferCache, 0, bufferCache.Length);
                stream.Close();

                GetFtpResponse();

                FtpStatusCode code = m_LastStatusCode;

                if ((code == FtpStatusCode.CommandOK) ||
                    (code == FtpStatusCode.ClosingData))
                {
                    m_ftpResponse.Close();
                    success = true;
                }
            }
            catch (Exception ex)
            {
                m_sLastResponse = "Generic Exception Handler: " + ex.Message;

                if (ex is IDisposable)
                    ((IDisposable)ex).Dispose();
            }
        }

        return success;
    }

    /// <summary>
    /// Appends the whole local file, its bytes as they are.
    /// </summary>
    public bool AppendFileOnServer(string sSourceFileName)
    {
        byte[] bufferCache;
        StreamReader cacheReader;
        Stream stream;
        bool success = false;

        try
        {
            m_ftpRequest.Method = WebRequestMethods.Ftp.AppendFile;
            cacheReader = new StreamReader(sSourceFileName);

            // The whole file is buffered in memory before the request stream opens.
            MemoryStream cache = new MemoryStream();
            cacheReader.BaseStream.CopyTo(cache);
            bufferCache = cache.ToArray();

            cacheReader.Close();

            m_ftpRequest.ContentLength = bufferCache.Length;
            // Writing the buffer at end of the file
            stream = m_ftpRequest.GetRequestStream();
            stream.Write(bufferCache, 0, bufferCache.Length);
            stream.Close();

            GetFtpResponse();

            FtpStatusCode code = m_LastStatusCode;

            if ((code == FtpStatusCode.CommandOK) ||
                (code == FtpStatusCode.ClosingData))
            {
                m_ftpResponse.Close();
                success = true;
            }
        }
        catch (Exception ex)
        {
            m_sLastResponse = "Generic Exception Handler: " + ex.Message;

            if (ex is IDisposable)
                ((IDisposable)ex).Dispose();
        }

        return success;
    }

    /// <summary>
    /// Renames the constructor's path to sRenameTo. It calls GetResponse directly, so a server
    /// refusal reaches the generic handler rather than the detailed one in GetFtpResponse. A 200 or
    /// 250 reply counts as success and sets a fixed message.
    /// </summary>
    public bool RenameFileOnServer(string sRenameTo)
    {
        bool bRetVal = false;

        try
        {
            m_ftpRequest.Method = WebRequestMethods.Ftp.Rename;
            m_ftpRequest.RenameTo = sRenameTo;

            m_ftpResponse = m_ftpRequest.GetResponse() as FtpWebResponse;

            FtpStatusCode code = m_ftpResponse.StatusCode;
            m_LastStatusCode = code;

            if ((code == FtpStatusCode.CommandOK) ||
                (code == FtpStatusCode.FileActionOK))
            {
                m_ftpResponse.Close();
                m_sLastResponse = "Rename status: RENAME command successful.";
                bRetVal = true;
            }
        }
        catch (Exception ex)
        {
            m_sLastResponse = "Generic Exception Handler: " + ex.Message;

            if (ex is IDisposable)
                ((IDisposable)ex).Dispose();
        }

        return bRetVal;
    }

    /// <summary>
    /// Deletes the constructor's path; a 200 or 250 reply counts as success.
    /// </summary>
    public bool DeleteFileOnServer()
    {
        bool bRetVal = false;

        try
        {
            m_ftpRequest.Method = WebRequestMethods.Ftp.DeleteFile;

            GetFtpResponse();
            FtpStatusCode code = m_LastStatusCode;
            if ((code == FtpStatusCode.CommandOK) ||
                (code == FtpStatusCode.FileActionOK))
            {
                m_ftpResponse.Close();
                bRetVal = true;
            }
        }
        catch (Exception ex)
        {
            m_sLastResponse = "Generic Exception Handler: " + ex.Message;

            if (ex is IDisposable)
                ((IDisposable)ex).Dispose();
        }

        return bRetVal;
    }

    /// <summary>
    /// Shared by both listing methods; sMethod picks NLST or LIST. A 200, 125 or 150 reply is
    /// accepted, the whole data stream is read before the response closes, and List is replaced
    /// only on success, otherwise left as passed in.
    /// </summary>
    private bool ListDirectory(string sMethod,        
                               ref string[] List)
    {
        bool bRetVal = false;

        try
        {
            m_ftpRequest.Method = sMethod;

            GetFtpResponse();

            FtpStatusCode code = m_LastStatusCode;

            if ((code == FtpStatusCode.CommandOK) ||
                (code == FtpStatusCode.DataAlreadyOpen) ||
                (code == FtpStatusCode.OpeningData))
            {
                string listing = new StreamReader(m_ftpResponse.GetResponseStream()).ReadToEnd();

                m_ftpResponse.Close();

                // create list of files in directory
                char[] delim = { '\r', '\n' };

                // The text is split on line ends, one entry a line. Empty pieces are dropped, so an
                // empty listing gives a zero-length array.
                List = listing.Split(delim, StringSplitOptions.RemoveEmptyEntries);
                bRetVal = true;
            }
        }
        catch (Exception ex)
        {
            m_sLastResponse = "Generic Exception Handler: " + ex.Message;

            if (ex is IDisposable)
                ((IDisposable)ex).Dispose();
        }

        return bRetVal;
    }

    public bool ListDirectory(ref string[] List)
    {
        return ListDirectory(WebRequestMethods.Ftp.ListDirectory,
                             ref List);
    }

    public bool ListDirectoryDetails(ref string[] List)
    {
        return ListDirectory(WebRequestMethods.Ftp.ListDirectoryDetails,
                             ref List);
    }

    /// <summary>
    /// Writes the remote size through nSize, or leaves -1 when the reply is not 213 or the call
    /// fails. Callers need an unsafe context and a valid pointer.
    /// </summary>
    unsafe
    public bool GetFileSize(long* nSize)
    {
        bool bRetVal = false;

        *nSize = -1;
              
        try
        {
            m_ftpRequest.Method = WebRequestMethods.Ftp.GetFileSize;

            GetFtpResponse();
            if (m_LastStatusCode == FtpStatusCode.FileStatus)
            {
                *nSize = m_ftpResponse.ContentLength;
                m_ftpResponse.Close();
                bRetVal = true;
            }
        }
        catch (Exception ex)
        {
            m_sLastResponse = "Generic Exception Handler: " + ex.Message;

            if (ex is IDisposable)
                ((IDisposable)ex).Dispose();
        }

        return bRetVal;
    }

    /// <summary>
    /// Counts any size other than the -1 left by GetFileSize as existence; the bool GetFileSize
    /// returns is not read.
    /// </summary>
    unsafe
    public bool IsFtpFileExists(long* nSize)
    {
        bool bFileExists= false;

           GetFileSize(nSize);

        if (*nSize != -1 )
        {
            bFileExists = true;
        }

        return bFileExists;
    }

    public FileStruct ParseFileStructFromUnixStyleRecord(string sRecord)
    {
        FileStruct fileStruct = new FileStruct();

        // Example: "-rw-r--r-- 1 u g 2048 Mar 14 09:30 a.txt" gives a file, Permissions "rw-r--r--",
        // FileSize "2048" and Name "a.txt".
        Regex regex = new Regex(@"^([d-])([rwxt-]{9})\s+\d{1,}\s+.*?(\d{1,})\s+(\w+\s+\d{1,2}\s+(?:\d{4})?)(\d{1,2}:\d{2})?\s+(.+?)\s?$",
            RegexOptions.IgnoreCase | RegexOptions.Multiline | RegexOptions.IgnorePatternWhitespace | RegexOptions.Compiled);
        Match match = regex.Match(sRecord);

        // A record that does not match (a symbolic link's "l" type, say) gives no FileStruct.
        if (!match.Success)
            return null;

        // Only "-" marks a file; "d", or "D" under IgnoreCase, marks a directory.
        if (match.Groups[1].Value == "-")
            fileStruct.IsDirectory = false;
        else
            fileStruct.IsDirectory = true;

        // Permission strings with s or S bits fail the nine-character class, so such records
        // return null.
        fileStruct.Permissions = match.Groups[2].Value;
        fileStruct.FileSize = match.Groups[3].Value;

        // "Mar 14  09:30" or "Jan 05  2020", read in the listing's own month names; with no year in
        // the record, the current year is used.
        fileStruct.LastModifiedDate = DateTime.ParseExact(match.Groups[4].Value + " " + match.Groups[5].Value,
            new[] { "MMM d HH:mm", "MMM d yyyy" }, CultureInfo.InvariantCulture, DateTimeStyles.AllowWhiteSpaces);

        // The name is everything after the time or year up to one optional trailing whitespace
        // character, so names containing spaces stay whole.
        fileStruct.Name = match.Groups[6].Value;

        return fileStruct;
    }

    /// <summary>
    /// Sends the prepared request and stores the response and its status. A WebException with a
    /// protocol error adds the server's status code and description to m_sLastResponse and closes
    /// that response. Callers ignore the returned bool and test m_LastStatusCode instead.
    /// </summary>
    private
    bool GetFtpResponse()
    {
        bool bRetVal = false;
       
        try
        {
            m_ftpResponse = m_ftpRequest.GetResponse() as FtpWebResponse;
            m_LastStatusCode = m_ftpResponse.StatusCode;

            bRetVal = true;
         }
        catch (WebException ex)
        {
            m_sLastResponse = "Exception Message : " + ex.Message;
            
            if (ex.Status == WebExceptionStatus.ProtocolError)
            {                
                m_sLastResponse += "\nStatus Code: " + ((FtpWebResponse)ex.Response).StatusCode;
                m_sLastResponse += "\nStatus Description: " + ((FtpWebResponse)ex.Response).StatusDescription;
                ex.Response.Close();
            }

            if (ex is IDisposable)
                ((IDisposable)ex).Dispose();
        }
        catch (Exception ex)
        {
            m_sLastResponse = ex.Message;

            if (ex is IDisposable)
                ((IDisposable)ex).Dispose();
        }

        return bRetVal;
    }

    protected virtual 
    void Dispose(bool bDisposing)
    {
    }

    public
    void Dispose()
    {
        // Dispose(true) is the hook for derived classes; SuppressFinalize follows it.
        Dispose(true);
        GC.SuppressFinalize(this);
    }
}
