namespace PDF.Interface
{
    /// <summary>
    /// 对摘要签名，返回签名值(Base64)，返回空表示取消
    /// </summary>
    public delegate string SignHashEventHandler(string strSignAlg, string strHashAlg, string strBase64Hash, bool bAttached, string strUserParam);

    /// <summary>
    /// 签章方式(与FrmSelSignType的返回值一致)
    /// </summary>
    public enum SignAppearanceType
    {
        /// <summary>
        /// 单页签章
        /// </summary>
        image = 1,

        /// <summary>
        /// 批量(所有页)签章
        /// </summary>
        image_batch_signing = 2,

        /// <summary>
        /// 骑缝章
        /// </summary>
        signCrossPageSeal = 3,

        /// <summary>
        /// 关键字签章
        /// </summary>
        signKeyword = 4
    }
}
