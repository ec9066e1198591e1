namespace Comm.Library.FileTransfer
{
    /// <summary>
    /// 文件传输工厂
    /// </summary>
    public class FileTransferFactory
    {
        /// <summary>
        /// 获取下载文件实例
        /// </summary>
        /// <param name="savePath">保存路径</param>
        /// <param name="url">下载地址</param>
        /// <param name="threadCount">线程数</param>
        /// <param name="retryTimes">异常重试次数</param>
        public static IDownloadFile GetDownloadFileIntf(string savePath, string url, int threadCount, int retryTimes)
        {
            return new DownloadFile(savePath, url, threadCount, retryTimes);
        }
    }
}
