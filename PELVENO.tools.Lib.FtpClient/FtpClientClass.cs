/*
 * Copies one file between a local path and a path on one FTP server through FtpWebRequest, using
 * the host and credentials given at construction. Each transfer builds its own request with a
 * five-second timeout, ASCII mode, active mode and no kept-alive connection, then copies the data
 * in 1024-byte chunks. Afterward it stores the server's status code and description, or an
 * exception's message, in shared fields that the two getters return, so they describe only the
 * latest call.
 */
namespace PELVENO.tools.Lib.FtpClient
{
    public class FtpClientClass
    {
        /// <summary>
        /// Milliseconds, passed to FtpWebRequest.Timeout for every request.
        /// </summary>
        private const int TIMEOUT = 5000;
        private string _serverIPA;
        private string _userId;
        private string _password;
        /// <summary>
        /// Holds its default value until a transfer gets a response from the server.
        /// </summary>
        private System.Net.FtpStatusCode _lastStatusCode;
        private string _lastStatusDesc;

        public FtpClientClass(string serverIPA, string userId, string password)
        {
            _serverIPA = serverIPA;
            _userId = userId;
            _password = password;
        }
        
        /// <summary>
        /// When a call fails without any response, this still returns the code from an earlier
        /// call.
        /// </summary>
        public System.Net.FtpStatusCode GetLastStatusCode()
        {
            return _lastStatusCode;
        }
        
        /// <summary>
        /// Returns either the server's reply text or the message of the last exception caught.
        /// </summary>
        public string GetLastStatusDescription()
        {
            return _lastStatusDesc;
        }

        public bool DownloadFile(string srcFilePath, string dstFilePath)
        {
            bool bOK = true;
            // The Uri is built outside the try block, so a malformed host or path throws to the
            // caller instead of returning false.
            System.Uri uri = new System.Uri("ftp://" + _serverIPA + "/" + srcFilePath);
            System.Net.FtpWebRequest reqFTP;
            reqFTP = (System.Net.FtpWebRequest)System.Net.FtpWebRequest.Create(uri);
            reqFTP.Timeout = TIMEOUT;
            reqFTP.Credentials = new System.Net.NetworkCredential(_userId, _password);
            reqFTP.Method = System.Net.WebRequestMethods.Ftp.DownloadFile;
            reqFTP.KeepAlive = false;
            // ASCII mode lets the server convert line endings, so the local copy need not match
            // the remote file byte for byte.
            reqFTP.UseBinary = false;
            reqFTP.UsePassive = false;

            System.Net.FtpWebResponse response = null;
            System.IO.Stream ftpStream = null;
            System.IO.FileStream outputStream = null;
            byte[] buffer = new byte[1024];
            int readCount;

            try
            {
                response = (System.Net.FtpWebResponse)reqFTP.GetResponse();
                ftpStream = response.GetResponseStream();

                // FileMode.Create overwrites any existing file, and it runs only after GetResponse
                // succeeded, so a rejected download creates no local file.
                outputStream = new System.IO.FileStream(dstFilePath, System.IO.FileMode.Create, System.IO.FileAccess.Write);
                while (true)
                {
                    readCount = ftpStream.Read(buffer, 0, buffer.Length);
                    // Read returns 0 only at the end of the remote data.
                    if (readCount == 0)
                    {
                        break;
                    }
                    outputStream.Write(buffer, 0, readCount);
                }
            }
            catch (System.Exception e)
            {
                bOK = false;
                // If a response was received, the finally block replaces this message with the
                // server's description.
                _lastStatusDesc = e.Message;
            }
            finally
            {
                try
                {
                    if (outputStream != null)
                    {
                        // A failed final write fails the download, and the FTP stream and response
                        // below are still closed.
                        try
                        {
                            outputStream.Close();
                        }
                        catch (System.Exception)
                        {
                            bOK = false;
                        }
                    }
                    if (ftpStream != null)
                    {
                        ftpStream.Close();
                    }
                    if (response != null)
                    {
                        // The status is read only after all data has been consumed, so it reflects
                        // the finished transfer.
                        _lastStatusCode = response.StatusCode;
                        _lastStatusDesc = response.StatusDescription;
                        response.Close();
                    }
                }
                catch (System.Exception)
                {
                }
            }

            // True means no exception was thrown while transferring or closing the local file, not
            // that the server reported success.
            return bOK;
        }

        public bool UploadFile(string srcFilePath, string dstFilePath)
        {
            bool bOK = true;
            System.Uri uri = new System.Uri("ftp://" + _serverIPA + "/" + dstFilePath);
            System.Net.FtpWebRequest reqFTP;
            reqFTP = (System.Net.FtpWebRequest)System.Net.FtpWebRequest.Create(uri);
            reqFTP.Timeout = TIMEOUT;
            reqFTP.Credentials = new System.Net.NetworkCredential(_userId, _password);
            reqFTP.Method = System.Net.WebRequestMethods.Ftp.UploadFile;
            reqFTP.KeepAlive = false;
            reqFTP.UseBinary = false;
            reqFTP.UsePassive = false;
            
            System.Net.FtpWebResponse response = null;
            System.IO.Stream ftpStream = null;
            System.IO.FileStream inputStream = null;

            try
            {
                ftpStream = reqFTP.GetRequestStream();
                // The request stream is already open here, so a missing source file still reaches
                // the finally block, which closes that stream and asks for the response.
                inputStream = new System.IO.FileStream(srcFilePath, System.IO.FileMode.Open, System.IO.FileAccess.Read);
                byte[] buffer = new byte[1024];
                int readCount;
                // Copies until Read returns 0, which marks the end of the local file.
                while ((readCount = inputStream.Read(buffer, 0, buffer.Length)) > 0)
                {
                    ftpStream.Write(buffer, 0, readCount);
                }
            }
            catch (System.Exception e)
            {
                bOK = false;
                _lastStatusDesc = e.Message;
            }
            finally
            {
                try
                {
                    if (inputStream != null)
                    {
                        inputStream.Close();
                    }
                    if (ftpStream != null)
                    {
                        ftpStream.Close();
                    }
                    // GetResponse is called only after the request stream is closed, because the
                    // server's final reply for the upload arrives after the data; a rejection
                    // there fails the upload.
                    response = (System.Net.FtpWebResponse)reqFTP.GetResponse();
                    if (response != null)
                    {
                        _lastStatusCode = response.StatusCode;
                        _lastStatusDesc = response.StatusDescription;
                        response.Close();
                    }
                }
                catch (System.Exception e)
                {
                    bOK = false;
                    _lastStatusDesc = e.Message;
                }
            }

            return bOK;
        }
    }
}
