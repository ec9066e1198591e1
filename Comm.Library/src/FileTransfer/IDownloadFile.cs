namespace Comm.Library.FileTransfer
{
    /// <summary>
    /// 文件下载：多线程分段下载，异常时重试
    /// </summary>
    public interface IDownloadFile
    {
        /// <summary>
        /// 开始下载(后台线程)
        /// </summary>
        void Start();

        /// <summary>
        /// 等待下载结束
        /// </summary>
        /// <returns>文件完整下载到保存路径返回true</returns>
        bool WaitForComplete();
    }
}
