using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading;

namespace Comm.Library.FileTransfer
{
    /// <summary>
    /// HTTP多线程分段下载：先取文件长度，按线程数分段(Range)写入临时文件，每段异常时从断点重试，全部完成后改名为保存路径
    /// </summary>
    internal class DownloadFile : IDownloadFile
    {
        private readonly string _savePath;
        private readonly string _url;
        private readonly int _threadCount;
        private readonly int _retryTimes;
        private Thread _thread;
        private bool _isSuccess;

        public DownloadFile(string savePath, string url, int threadCount, int retryTimes)
        {
            _savePath = savePath;
            _url = url;
            _threadCount = Math.Max(1, threadCount);
            _retryTimes = Math.Max(0, retryTimes);
        }

        public void Start()
        {
            _thread = new Thread(Download) { IsBackground = true };
            _thread.Start();
        }

        public bool WaitForComplete()
        {
            _thread.Join();
            return _isSuccess;
        }

        private void Download()
        {
            string tempPath = _savePath + ".tmp";
            long length = -1;
            bool canRange = false;
            for (int i = 0; i <= _retryTimes && length < 0; i++)
            {
                try
                {
                    HttpWebRequest request = (HttpWebRequest)WebRequest.Create(_url);
                    request.AddRange(0L, 0L);
                    using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
                    {
                        // 206 的 Content-Range 为 "bytes 0-0/长度"；不支持分段时为整个文件
                        canRange = response.StatusCode == HttpStatusCode.PartialContent;
                        length = canRange ? long.Parse(response.Headers["Content-Range"].Split('/')[1]) : response.ContentLength;
                    }
                }
                catch (Exception ex)
                {
                    LogHelper.WriteLog("获取下载文件长度异常：" + _url, ex);
                }
            }
            if (length < 0)
                return;

            try
            {
                using (FileStream file = new FileStream(tempPath, FileMode.Create, FileAccess.Write, FileShare.ReadWrite))
                {
                    file.SetLength(length);
                }
                int count = canRange ? (int)Math.Max(1, Math.Min(_threadCount, length)) : 1;
                long partSize = (length + count - 1) / count;
                bool[] done = new bool[count];
                Thread[] threads = new Thread[count];
                for (int i = 0; i < count; i++)
                {
                    int part = i;
                    threads[i] = new Thread(() => done[part] = DownloadPart(tempPath, part * partSize, Math.Min(length, (part + 1) * partSize) - 1, canRange));
                    threads[i].Start();
                }
                foreach (Thread thread in threads)
                {
                    thread.Join();
                }
                if (done.All(d => d))
                {
                    if (File.Exists(_savePath))
                        File.Delete(_savePath);
                    File.Move(tempPath, _savePath);
                    _isSuccess = true;
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog("下载异常：" + _url, ex);
            }
        }

        /// <summary>
        /// 下载 from..to 一段，异常时从已下载处重试
        /// </summary>
        private bool DownloadPart(string path, long from, long to, bool canRange)
        {
            long position = from;
            for (int i = 0; i <= _retryTimes; i++)
            {
                try
                {
                    HttpWebRequest request = (HttpWebRequest)WebRequest.Create(_url);
                    if (canRange)
                        request.AddRange(position, to);
                    else
                        position = 0;
                    using (WebResponse response = request.GetResponse())
                    using (Stream stream = response.GetResponseStream())
                    using (FileStream file = new FileStream(path, FileMode.Open, FileAccess.Write, FileShare.ReadWrite))
                    {
                        file.Position = position;
                        byte[] buffer = new byte[81920];
                        int read;
                        while (position <= to && (read = stream.Read(buffer, 0, (int)Math.Min(buffer.Length, to - position + 1))) > 0)
                        {
                            file.Write(buffer, 0, read);
                            position += read;
                        }
                    }
                    if (position > to)
                        return true;
                }
                catch (Exception ex)
                {
                    LogHelper.WriteLog(string.Format("下载分段{0}-{1}异常，第{2}次", from, to, i + 1), ex);
                }
            }
            return false;
        }
    }
}
