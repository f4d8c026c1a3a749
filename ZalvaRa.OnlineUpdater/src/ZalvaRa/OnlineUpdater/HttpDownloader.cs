/*
 * Downloads one update file over HTTP by posting a request body built by SecurityKey and streaming
 * the response into a temporary file, which is then checked and moved into place. Download runs
 * the whole sequence: it derives the temporary path, builds the body, opens the file to create or
 * append, calls PostWithChunkIfPresent for the network exchange, lets SecurityKey judge the
 * outcome, and on success verifies the optional MD5 and replaces the permanent file.
 * PostWithChunkIfPresent checks the range headers against the local length, turns server and
 * network failures into reason codes, and reports progress through OnTransfered. Error and
 * completion state are read through lock-guarded properties, and callers learn the outcome through
 * three optional callbacks.
 */
using System;
using System.IO;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using ZalvaRa.PelrinorKeys;

namespace ZalvaRa.OnlineUpdater
{
    public class HttpDownloader
    {
        /// <summary>
        /// Message, pattern, header-name and suffix texts are fetched from StringTable by numeric
        /// id once, when the type is first initialized.
        /// </summary>
        private static readonly string DEFAULT_BSB_MESSAGE = StringTable.Get(1134694022);
        private static readonly string BSB_CONTENT_RANGE_PATTERN = StringTable.Get(1134694031);
        private static readonly string BSB_CONTENT_RANGE_PREFIX = StringTable.Get(1134694055);
        private static readonly string BSB_CONTENT_RANGE_MINUS = StringTable.Get(1134694064);
        private static readonly string BSB_CONTENT_RANGE_SLASH = StringTable.Get(1134694072);
        private static readonly string BSB_CONTENT_RANGE_KEY = StringTable.Get(1134693909);
        private static readonly string FAILED_PARSE_BSB_CONTECT_RANGE_MESSAGE = StringTable.Get(1134693929);
        private static readonly string INVALID_BSB_CONTENT_RANGE_MESSAGE = StringTable.Get(1134693968);
        private static readonly string INCONSISTENT_CLIENT_AND_SERVER_FILE_LENGTHS_MESSAGE = StringTable.Get(1134694010);
        private static readonly string INCONSISTENT_PACKED_UPDATE_LENGTHS_MESSAGE = StringTable.Get(1134694315);
        private static readonly string BSB_ERROR_MESSAGE_MARKER = StringTable.Get(1134694358);
        private static readonly string RESPONSE_VALIDATION_FAILED_MESSAGE = StringTable.Get(1134694165);
        private static readonly string BSB_FILE_SUFFIX = StringTable.Get(1134694232);
        private static readonly string BSB_TEMPORARY_STORAGE_SUFFIX = StringTable.Get(1134694249);

        /// <summary>
        /// Guards _Exception and _IsComplete, which the public properties may read from a thread
        /// other than the one running Download.
        /// </summary>
        private readonly object _SyncLockObject = new object();
        private OnDownloadProgressEventHandler _DownloadProgressDelegate;
        private OnDownloadedEventHandler _DownloadedDelegate;
        private OnDownloadErrorEventHandler _DownloadErrorDelegate;
        private Exception _Exception;
        private bool _IsComplete;
        /// <summary>
        /// Time of the last progress report. OnTransfered uses it to allow at most one callback per
        /// 400 ms.
        /// </summary>
        private DateTime _ProgressTimeout;
        /// <summary>
        /// Bytes already in the temporary file before this request. They are added to each
        /// request's own count so that progress covers the whole file.
        /// </summary>
        private int _DownloadedLength;
        /// <summary>
        /// Expected full length used for progress. Download sets it to 0, so the total comes from
        /// the response length instead.
        /// </summary>
        private int _UpdateLenth;
        /// <summary>
        /// Public status code returned by GetStatusCode, translated from the internal reason by
        /// SetBSBNetworkErrorReason.
        /// </summary>
        private int _NetworkErrorReason;
        /// <summary>
        /// Two-character server code from the last failed POST, or the default text. It is passed
        /// to SecurityKey when the response is processed.
        /// </summary>
        private string _ReceivedMessage = DEFAULT_BSB_MESSAGE;

        /// <summary>
        /// With no callbacks, the caller must read IsComplete and Exception after Download returns.
        /// </summary>
        public HttpDownloader() : base()
        {
        }

        /// <summary>
        /// Any of the three callbacks may be null; every call to one below checks for null first.
        /// </summary>
        public HttpDownloader(OnDownloadProgressEventHandler progressDelegate, OnDownloadedEventHandler dowloadedDelegate, OnDownloadErrorEventHandler errorDelegate) : base()
        {
            _DownloadProgressDelegate = progressDelegate;
            _DownloadedDelegate = dowloadedDelegate;
            _DownloadErrorDelegate = errorDelegate;
        }

        /// <summary>
        /// Last error recorded by Download or PostWithChunkIfPresent, or null after a clean run.
        /// Each Download and each POST clears it first.
        /// </summary>
        public Exception Exception
        {
            get
            {
                Exception result;
                object obj;
                // Monitor.Enter and Exit inside try/finally act like a lock block, so the lock is
                // released even if the read throws.
                Monitor.Enter(obj = _SyncLockObject);
                try
                {
                    result = _Exception;
                }
                finally
                {
                    Monitor.Exit(obj);
                }
                return result;
            }
        }

        private void SetDownloadError(Exception value)
        {
            Monitor.Enter(_SyncLockObject);
            try
            {
                _Exception = value;
            }
            finally
            {
                Monitor.Exit(_SyncLockObject);
            }
        }

        /// <summary>
        /// True only after the file has passed the hash check and been moved to its permanent path.
        /// The only setter call in this class passes true.
        /// </summary>
        public bool IsComplete
        {
            get
            {
                bool result;
                object obj;
                Monitor.Enter(obj = _SyncLockObject);
                try
                {
                    result = _IsComplete;
                }
                finally
                {
                    Monitor.Exit(obj);
                }
                return result;
            }
        }

        private void SetIsComplete(bool value)
        {
            Monitor.Enter(_SyncLockObject);
            try
            {
                _IsComplete = value;
            }
            finally
            {
                Monitor.Exit(_SyncLockObject);
            }
        }

        /// <summary>
        /// Without a hash, no partial file is resumed and no MD5 check is made; see the
        /// three-argument overload.
        /// </summary>
        public void Download(Uri uri, string where)
        {
            Download(uri, where, null);
        }

        /// <summary>
        /// Replaces the last case-insensitive occurrence of srcEnding in the absolute URI with
        /// dstEnding and keeps any text after it. If srcEnding does not occur, the URI is returned
        /// unchanged. Example: with srcEnding "Pack.ZIP" and a URI ending in "/pack.zip", that
        /// ending is cut out and dstEnding is put in its place.
        /// </summary>
        private Uri ModifyUriIfNeeded(Uri uri, string srcEnding, string dstEnding)
        {
            int idx = uri.AbsoluteUri.ToLower().LastIndexOf(srcEnding.ToLower());
            if (idx == -1)
            {
                return uri;
            }
            string targetUrl = uri.AbsoluteUri.Substring(0, idx) + dstEnding + uri.AbsoluteUri.Substring(idx + srcEnding.Length);
            return new Uri(targetUrl);
        }

        /// <summary>
        /// Decodes bytes with the Windows-1251 code page, one character per byte; null gives null.
        /// Here it decodes the two-byte server error code.
        /// </summary>
        public static string BytesToString(byte[] bytes)
        {
            if (bytes == null)
            {
                return null;
            }
            return Encoding.GetEncoding(1251).GetString(bytes);
        }

        /// <summary>
        /// Reports progress for the whole file, adding the bytes that were already held to the
        /// bytes received in this request.
        /// </summary>
        private void OnTransfered(int transferred, int total)
        {
            if (_DownloadProgressDelegate == null)
            {
                return;
            }
            // Skips the report unless more than 400 ms have passed since the last report or since
            // streaming began. Because of this, the final chunk may go unreported.
            if ((DateTime.Now - _ProgressTimeout).TotalMilliseconds <= 400d)
            {
                return;
            }
            _ProgressTimeout = DateTime.Now;
            // When no expected length is set, the total falls back to resumed bytes plus this
            // response's length. Example: 1000 bytes resumed, ContentLength 4000 and 2048 read so
            // far give a report of 3048 of 5000.
            int roughTotal = _UpdateLenth;
            if (roughTotal < 1 && total > 0)
            {
                roughTotal = _DownloadedLength + total;
            }
            int roughTransferred = _DownloadedLength + transferred;
            // If the response length is unknown (-1), roughTotal stays 0 and roughTransferred is
            // clamped to 0, so no report is made.
            if (roughTransferred > roughTotal)
            {
                roughTransferred = roughTotal;
            }
            if (roughTransferred > 0 && roughTotal >= roughTransferred)
            {
                _DownloadProgressDelegate(this, roughTransferred, roughTotal);
            }
        }

        /// <summary>
        /// Accepts only a header that the pattern matches in full, then reads three integers. The
        /// begin value runs from after the fixed prefix to the minus separator, the end value runs
        /// to the slash separator, and the file length is the rest. Stepping one character past
        /// each separator assumes both separators are single characters. Any parse failure,
        /// including a number beyond int.MaxValue, returns false; outputs assigned before the
        /// failure keep their values.
        /// </summary>
        private bool ParseContentRange(string contentRange, out int contentRangeBegin, out int contentRangeEnd, out int contentRangeFileLength)
        {
            contentRangeBegin = 0;
            contentRangeEnd = 0;
            contentRangeFileLength = 0;
            if (string.IsNullOrEmpty(contentRange))
            {
                return false;
            }
            Match match = Regex.Match(contentRange, BSB_CONTENT_RANGE_PATTERN, RegexOptions.IgnoreCase);
            // Requiring the match length to equal the whole string rejects headers with extra text
            // around the matched part.
            if (!match.Success || match.Length != contentRange.Length)
            {
                return false;
            }
            try
            {
                int beginIdx = BSB_CONTENT_RANGE_PREFIX.Length;
                int endIdx = contentRange.IndexOf(BSB_CONTENT_RANGE_MINUS, beginIdx);
                contentRangeBegin = int.Parse(contentRange.Substring(beginIdx, endIdx - beginIdx));
                beginIdx = endIdx + 1;
                endIdx = contentRange.IndexOf(BSB_CONTENT_RANGE_SLASH, beginIdx);
                contentRangeEnd = int.Parse(contentRange.Substring(beginIdx, endIdx - beginIdx));
                beginIdx = endIdx + 1;
                contentRangeFileLength = int.Parse(contentRange.Substring(beginIdx));
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        internal int GetStatusCode()
        {
            return _NetworkErrorReason;
        }

        /// <summary>
        /// Maps internal reasons to the public code: 0→0, 9 (timeout or connect failure)→1, 4
        /// (server code "10")→2, 5 ("11")→3, 7 (thread abort)→4, 10 ("12")→5, 12 ("06")→6, 11 ("05"
        /// or any other two-byte code)→7. Reasons 1, 2, 3, 6 and 8 become -1. This runs only in
        /// PostWithChunkIfPresent's finally block, so reason 8, which Download assigns afterwards,
        /// leaves the public code at 0.
        /// </summary>
        private void SetBSBNetworkErrorReason(int value)
        {
            if (value == 0)
            {
                _NetworkErrorReason = 0;
            }
            else if (value == 9)
            {
                _NetworkErrorReason = 1;
            }
            else if (value == 4)
            {
                _NetworkErrorReason = 2;
            }
            else if (value == 5)
            {
                _NetworkErrorReason = 3;
            }
            else if (value == 7)
            {
                _NetworkErrorReason = 4;
            }
            else if (value == 10)
            {
                _NetworkErrorReason = 5;
            }
            else if (value == 12)
            {
                _NetworkErrorReason = 6;
            }
            else if (value == 11)
            {
                _NetworkErrorReason = 7;
            }
            else
            {
                _NetworkErrorReason = -1;
            }
        }

        private void ResetBSBNetworkErrorReason()
        {
            _NetworkErrorReason = 0;
        }

        /// <summary>
        /// Sends bsbData as a POST body, appends the response body to stream and returns the bytes
        /// written by this call, even when it fails part way. trustedDownloadedLength is the byte
        /// count already in the file and must agree with the server's range; a positive
        /// updateLength must equal the response length. Failures are not thrown. They set
        /// internalErrorReason (1 bad range header, 2 length mismatch with the local file, 3 packed
        /// length mismatch, 4/5/10/11/12 server codes, 6 other errors, 7 thread abort, 9 timeout or
        /// connect failure), record the exception and call the error callback.
        /// </summary>
        private int PostWithChunkIfPresent(Uri uri, byte[] bsbData, Stream stream, int trustedDownloadedLength, int updateLength, out int internalErrorReason)
        {
            ResetBSBNetworkErrorReason();
            internalErrorReason = 0;
            _ReceivedMessage = DEFAULT_BSB_MESSAGE;
            int downloadedLength = 0;
            SetDownloadError(null);
            HttpWebResponse response = null;
            try
            {
                byte[] buffer = new byte[1024];
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(uri);
                request.Timeout = 60000;
                request.ReadWriteTimeout = 60000;
                // HTTP/1.0 with keep-alive off gives each POST its own connection. Both timeouts
                // are 60 seconds.
                request.ProtocolVersion = HttpVersion.Version10;
                request.Method = "POST";
                request.KeepAlive = false;
                // The Referer is the URI up to and including the last occurrence of the slash
                // separator constant. If that separator is absent, LastIndexOf returns -1 and the
                // Referer is empty.
                request.Referer = uri.AbsoluteUri.Substring(0, uri.AbsoluteUri.LastIndexOf(BSB_CONTENT_RANGE_SLASH) + 1);
                request.Accept = "*/*";
                request.UserAgent = "Download Manager Silent Edition 1.0";
                request.ContentType = "application/x-www-form-urlencoded";
                request.ContentLength = bsbData.Length;
                request.Credentials = CredentialCache.DefaultCredentials;
                Stream postStream = request.GetRequestStream();
                postStream.Write(bsbData, 0, bsbData.Length);
                postStream.Close();
                response = (HttpWebResponse)request.GetResponse();
                // This is -1 when the server sends no length; OnTransfered then makes no reports.
                long maximumBytesToReceive = response.ContentLength;
                // A 206 response means the server is resuming: its range must parse, be non-empty,
                // lie inside the file and start exactly at the local length. Example: with 1000
                // bytes on disk, a range of 1000, 4999 and 5000 passes, while a range starting at
                // 0 fails with reason 2.
                if (response.StatusCode == HttpStatusCode.PartialContent)
                {
                    int contentRangeBegin = 0;
                    int contentRangeEnd = 0;
                    int contentRangeTotal = 0;
                    if (!ParseContentRange(response.GetResponseHeader(BSB_CONTENT_RANGE_KEY), out contentRangeBegin, out contentRangeEnd, out contentRangeTotal))
                    {
                        internalErrorReason = 1;
                        throw new Exception(FAILED_PARSE_BSB_CONTECT_RANGE_MESSAGE);
                    }
                    if ((contentRangeEnd <= contentRangeBegin) || (contentRangeTotal <= contentRangeEnd))
                    {
                        internalErrorReason = 1;
                        throw new Exception(INVALID_BSB_CONTENT_RANGE_MESSAGE);
                    }
                    if (contentRangeBegin != trustedDownloadedLength)
                    {
                        internalErrorReason = 2;
                        throw new Exception(INCONSISTENT_CLIENT_AND_SERVER_FILE_LENGTHS_MESSAGE);
                    }
                }
                else if (response.StatusCode == HttpStatusCode.OK)
                {
                    // A full 200 response cannot be appended to a partial file, so it is rejected
                    // when bytes are already held. Other success codes skip both checks.
                    if (trustedDownloadedLength > 0)
                    {
                        internalErrorReason = 2;
                        throw new Exception(INCONSISTENT_CLIENT_AND_SERVER_FILE_LENGTHS_MESSAGE);
                    }
                }
                // This check is skipped when updateLength is 0, which is what Download passes.
                if ((updateLength > 0) && (updateLength != maximumBytesToReceive))
                {
                    internalErrorReason = 3;
                    throw new Exception(INCONSISTENT_PACKED_UPDATE_LENGTHS_MESSAGE);
                }
                // Starts the throttle clock, so the first progress report comes no sooner than 400
                // ms into streaming.
                _ProgressTimeout = DateTime.Now;
                using (Stream receiveStream = response.GetResponseStream())
                {
                    int bytesSize;
                    // Each chunk of up to 1 KB is written before it is counted, so the returned
                    // length matches what reached stream.
                    while ((bytesSize = receiveStream.Read(buffer, 0, buffer.Length)) != 0)
                    {
                        stream.Write(buffer, 0, bytesSize);
                        downloadedLength += bytesSize;
                        OnTransfered(downloadedLength, (int)maximumBytesToReceive);
                    }
                }
            }
            catch (Exception ex)
            {
                if (ex is WebException)
                {
                    WebException we = (WebException)ex;
                    // A protocol error carries a server status code when its message contains the
                    // marker after the first character and its body is exactly two bytes. That
                    // body is read and decoded as two characters.
                    if (we.Status == WebExceptionStatus.ProtocolError
                            && we.Message.ToLower().IndexOf(BSB_ERROR_MESSAGE_MARKER) > 0
                            && we.Response.ContentLength == 2)
                    {
                        using (Stream errorStream = we.Response.GetResponseStream())
                        {
                            byte[] messageBytes = new byte[2];
                            errorStream.Read(messageBytes, 0, 2);
                            errorStream.Close();
                            String receivedMessage = BytesToString(messageBytes);
                            _ReceivedMessage = receivedMessage;
                            // Code "10" also hands this downloader to
                            // SecurityKey.SetSubscriberActivationData. Code "05" and unrecognized
                            // codes both map to reason 11.
                            if (receivedMessage == "10")
                            {
                                internalErrorReason = 4;
                                SecurityKey.SetSubscriberActivationData(this);
                            }
                            else if (receivedMessage == "11")
                            {
                                internalErrorReason = 5;
                            }
                            else if (receivedMessage == "12")
                            {
                                internalErrorReason = 10;
                            }
                            else if (receivedMessage == "06")
                            {
                                internalErrorReason = 12;
                            }
                            else if (receivedMessage == "05")
                            {
                                internalErrorReason = 11;
                            }
                            else
                            {
                                internalErrorReason = 11;
                            }
                        }
                    }
                    // A timeout or connection failure overrides any reason set above with 9.
                    if ((we.Status == WebExceptionStatus.Timeout)
                            || (we.Status == WebExceptionStatus.ConnectFailure))
                    {
                        internalErrorReason = 9;
                    }
                }
                // Reasons 1 to 3, set before the throw, are kept; only an unset reason becomes 6.
                // A thread abort is neither recorded nor reported, only marked 7.
                if (!(ex is System.Threading.ThreadAbortException))
                {
                    if (internalErrorReason == 0)
                    {
                        internalErrorReason = 6;
                    }
                    SetDownloadError(ex);
                    if (_DownloadErrorDelegate != null)
                    {
                        _DownloadErrorDelegate(this);
                    }
                }
                else
                {
                    internalErrorReason = 7;
                }
            }
            finally
            {
                // Closing the response releases the connection on every path, failures included.
                if (response != null)
                {
                    response.Close();
                }
                // Sets the public status code after every attempt, whether it succeeded or failed.
                SetBSBNetworkErrorReason(internalErrorReason);
            }
            // After a failure this still returns the bytes already written, which stay in the
            // file.
            return downloadedLength;
        }

        /// <summary>
        /// Hashes the whole file and returns 32 lowercase hex digits; the caller compares them
        /// ignoring case. Throws if the file cannot be opened.
        /// </summary>
        private static string ComputeFileMd5(string path)
        {
            using (MD5 md5 = MD5.Create())
            using (FileStream fs = new FileStream(path, FileMode.Open, FileAccess.Read))
            {
                byte[] hash = md5.ComputeHash(fs);
                StringBuilder sb = new StringBuilder(hash.Length * 2);
                foreach (byte b in hash)
                {
                    sb.Append(b.ToString("x2"));
                }
                return sb.ToString();
            }
        }

        /// <summary>
        /// The POST body comes from SecurityKey, built from the requested file name and the number
        /// of bytes already held locally.
        /// </summary>
        private byte[] PrepareBSBPackage(string fileName, long fileLength)
        {
            return SecurityKey.CreateBSBPackage(this, fileName, fileLength);
        }

        /// <summary>
        /// Throws when SecurityKey rejects the outcome, which stops Download before the file is
        /// checked or moved. internalErrorReason is a copy here, so whatever SecurityKey writes
        /// through the ref parameter does not reach Download.
        /// </summary>
        private void ProcessBSBResponse(int internalErrorReason)
        {
            byte[] currSrvKCP = null;
            if (!SecurityKey.ProcessBSBResponse(this, ref currSrvKCP, _ReceivedMessage, ref internalErrorReason))
            {
                throw new Exception(RESPONSE_VALIDATION_FAILED_MESSAGE);
            }
        }

        /// <summary>
        /// Downloads uri into the folder where and keeps the last URI segment as the file name. If
        /// hash32 is exactly 32 hex digits, it enables two things: resuming from a partial
        /// temporary file whose name includes the hash, and an MD5 check before the move. Errors
        /// are caught, stored in Exception and passed to the error callback. The downloaded
        /// callback runs at the end whether or not the download succeeded, so callers must check
        /// IsComplete.
        /// </summary>
        public void Download(Uri uri, string where, string hash32)
        {
            bool hasValidHash = false;
            // Example: 32 hex characters in any case pass, but 31 characters or a non-hex
            // character fail. The length check runs before Trim, and the match must start at index
            // 0.
            if (!string.IsNullOrEmpty(hash32) && (hash32.Length == 32))
            {
                Match hashMatch = Regex.Match(hash32.Trim().ToUpper(), @"[0-9A-F]{32}");
                hasValidHash = hashMatch.Success && (hashMatch.Index == 0);
            }
            string expectedHash = hasValidHash ? hash32.Trim().ToLower() : null;
            // hash32 is reused as the file-name tag: ".MD5_" plus the lowercase hash, or empty
            // when there is no valid hash.
            hash32 = hasValidHash ? ".MD5_" + hash32.Trim().ToLower() : string.Empty;
            SetDownloadError(null);
            try
            {
                // The request URI has its file-name part replaced by the suffix constant, while
                // the local paths keep the original name.
                string fileName = uri.Segments[uri.Segments.Length - 1];
                uri = ModifyUriIfNeeded(uri, fileName, BSB_FILE_SUFFIX);
                // The temporary file sits beside the target and carries the hash tag, so a partial
                // file is resumed only for the same expected content.
                string temporaryUpdatePath = Path.Combine(where, fileName) + hash32 + BSB_TEMPORARY_STORAGE_SUFFIX;
                string permanentUpdatePath = Path.Combine(where, fileName);
                long downloadLength = 0; // In bytes.
                FileInfo fi = new FileInfo(temporaryUpdatePath);
                // Only a hash-tagged file is resumed. Without a hash, downloadLength stays 0 and
                // FileMode.Create below truncates any old temporary file. Attributes are reset so
                // that a read-only partial file can be opened for appending.
                if (hasValidHash && fi.Exists)
                {
                    downloadLength = fi.Length; // In bytes.
                    fi.Attributes = FileAttributes.Normal;
                }
                byte[] bsbData = PrepareBSBPackage(fileName, downloadLength);
                if (!Directory.Exists(Path.GetDirectoryName(temporaryUpdatePath)))
                {
                    Directory.CreateDirectory(Path.GetDirectoryName(temporaryUpdatePath));
                }
                int internalErrorReason = 0;
                using (Stream stream = downloadLength == 0 ?
                        new FileStream(temporaryUpdatePath, FileMode.Create, FileAccess.Write) :
                        new FileStream(temporaryUpdatePath, FileMode.Append, FileAccess.Write)
                   )
                {
                    // Seeds progress with the resumed byte count. Like every length in this class
                    // it is cast to int, so the arithmetic holds only for files under int.MaxValue
                    // bytes.
                    _DownloadedLength = (int)downloadLength;
                    _UpdateLenth = 0;
                    int downloadedInThisChunk = PostWithChunkIfPresent(
                            uri,
                            bsbData,
                            stream,
                            (int)downloadLength,
                            0,
                            out internalErrorReason);
                    // A clean exchange that delivered no bytes is treated as reason 8 rather than
                    // as success.
                    if (internalErrorReason == 0 && downloadedInThisChunk == 0)
                    {
                        internalErrorReason = 8;
                    }
                    // This runs while the file is still open. If it throws, the using block closes
                    // the file and the catch below reports the error.
                    ProcessBSBResponse(internalErrorReason);
                }
                // Only reason 0 leads to verification and the move. A non-zero reason that
                // SecurityKey accepted ends here, and the partial file is kept for a later resume.
                if (internalErrorReason == 0)
                {
                    // A hash mismatch deletes the temporary file, so the next attempt starts from
                    // zero instead of resuming the bad data.
                    if (expectedHash != null && !string.Equals(ComputeFileMd5(temporaryUpdatePath), expectedHash, StringComparison.OrdinalIgnoreCase))
                    {
                        File.Delete(temporaryUpdatePath);
                        throw new Exception(RESPONSE_VALIDATION_FAILED_MESSAGE);
                    }
                    FileInfo fileInfoPermanent = new FileInfo(permanentUpdatePath);
                    // The old permanent file is made writable and deleted first, because File.Move
                    // fails if the destination exists.
                    if (fileInfoPermanent.Exists)
                    {
                        fileInfoPermanent.Attributes = FileAttributes.Normal;
                        fileInfoPermanent.Delete();
                    }
                    File.Move(temporaryUpdatePath, permanentUpdatePath);
                    SetIsComplete(true);
                }
            }
            catch (Exception ex)
            {
                // A thread abort is not reported as an error. If PostWithChunkIfPresent has
                // already reported, a later exception here calls the error callback a second time.
                if (!(ex is System.Threading.ThreadAbortException))
                {
                    SetDownloadError(ex);
                    if (_DownloadErrorDelegate != null)
                    {
                        _DownloadErrorDelegate(this);
                    }
                }
            }
            // Runs after a success and after a handled failure alike.
            if (_DownloadedDelegate != null)
            {
                _DownloadedDelegate(this);
            }
        }

        public delegate void OnDownloadedEventHandler(object sender);
        public delegate void OnDownloadErrorEventHandler(object sender);
        /// <summary>
        /// Receives the running and total byte counts for the whole file, resumed bytes included.
        /// </summary>
        public delegate void OnDownloadProgressEventHandler(object sender, long transferred, long total);
    }
}
