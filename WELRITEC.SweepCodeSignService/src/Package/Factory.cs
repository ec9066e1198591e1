/*
 * Hands callers an ISweepCodeSignService backed by the internal HTTP client, with a fresh instance
 * on every call.
 */
namespace WELRITEC.SweepCodeSignService.Package
{
    /// <summary>
    /// 创建扫码签名服务
    /// </summary>
    public class Factory
    {
        public static ISweepCodeSignService SweepCodeSignService()
        {
            return new SweepCodeSignServiceClient();
        }
    }
}
