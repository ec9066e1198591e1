/*
 * Declares a dispatch-only COM interface through which managed code calls members of an external
 * COM object by DispId. Nothing here is implemented in .NET: the runtime turns each call into
 * IDispatch::Invoke, passing strings as BSTRs and ints as 32-bit integers, then converts the
 * returned VARIANT back to string, int or bool. A caller must first get a COM object that exposes
 * this interface's GUID and then cast it to this type before any member can be called.
 */
namespace PeltaVik
{
    using System;
    using System.Runtime.InteropServices;
    using System.Runtime.InteropServices.ComTypes;

    /// <summary>
    /// ComImport marks the interface as defined by an external COM server, so the GUID must match
    /// that server's type library. InterfaceIsIDispatch makes every call late-bound by DispId
    /// rather than by vtable slot, so declaration order has no effect while each DispId must match
    /// the server's.
    /// </summary>
    [ComImport, TypeLibType(TypeLibTypeFlags.FDispatchable), Guid("6a2dc57d-3c19-4986-90f2-77bcdd606e87"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface _DLorvoTo
    {
        /// <summary>
        /// -552 is the standard ActiveX DISPID_ABOUTBOX identifier, not one of the server's own
        /// numbered members.
        /// </summary>
        [DispId(-552)]
        void AboutBox();
        /// <summary>
        /// The numbered DispIds run from 1 to 52, each used exactly once. Changing one sends the
        /// call to a different server member, or to none, which typically fails with
        /// DISP_E_MEMBERNOTFOUND.
        /// </summary>
        [DispId(1)]
        string GetAEKeyID();
        /// <summary>
        /// Arguments are matched by position, not by name. Renaming a parameter here changes
        /// nothing, but reordering parameters or changing their types changes what the server
        /// receives.
        /// </summary>
        [DispId(2)]
        string GetSignData([MarshalAs(UnmanagedType.BStr)] string sDigest, int lEntityShow, [MarshalAs(UnmanagedType.BStr)] string sUsername, [MarshalAs(UnmanagedType.BStr)] string sAccessEKeyPassword, int lSealIndex);
        [DispId(3)]
        string GetAEKeyCertList();
        [DispId(4)]
        int GetAEKeySealFile([MarshalAs(UnmanagedType.BStr)] string sKeyPassword, int lMode, [MarshalAs(UnmanagedType.BStr)] string sFileOut);
        /// <summary>
        /// A bool result is converted from the VT_BOOL the server returns. Any failing HRESULT
        /// surfaces as an exception instead of false.
        /// </summary>
        [DispId(5)]
        bool Ink2Png([MarshalAs(UnmanagedType.BStr)] string InkFileName, [MarshalAs(UnmanagedType.BStr)] string pngFile);
        [DispId(6)]
        bool VerifyWithCSP([MarshalAs(UnmanagedType.BStr)] string sKeyBlob, [MarshalAs(UnmanagedType.BStr)] string sDigest, [MarshalAs(UnmanagedType.BStr)] string sSignature);
        [DispId(7)]
        string GetCertListFromIE();
        [DispId(8)]
        string GetSignDataWithCSP([MarshalAs(UnmanagedType.BStr)] string strDigest, [MarshalAs(UnmanagedType.BStr)] string strUsername, [MarshalAs(UnmanagedType.BStr)] string strPassword, [MarshalAs(UnmanagedType.BStr)] string strSealPath, int lEntityShow, int lIndexSel);
        [DispId(9)]
        string GetVersion();
        [DispId(11)]
        bool UnlockPIN();
        [DispId(12)]
        bool WriteDataToEKey([MarshalAs(UnmanagedType.BStr)] string sPassword, [MarshalAs(UnmanagedType.BStr)] string sSealFile, int lMode);
        [DispId(13)]
        string GetAEKeyDN([MarshalAs(UnmanagedType.BStr)] string sPassword);
        [DispId(14)]
        bool DeleteAllCert([MarshalAs(UnmanagedType.BStr)] string sPassword);
        [DispId(15)]
        string GetSignDataOnline([MarshalAs(UnmanagedType.BStr)] string sPassword, [MarshalAs(UnmanagedType.BStr)] string hashdata);
        [DispId(16)]
        string ChangeAuth([MarshalAs(UnmanagedType.BStr)] string sPassword, int lType, int lProType);
        [DispId(17)]
        bool WordToPDF([MarshalAs(UnmanagedType.BStr)] string sSourceFile, [MarshalAs(UnmanagedType.BStr)] string sDestFile);
        [DispId(18)]
        string GetEKeyRemark([MarshalAs(UnmanagedType.BStr)] string sPassword);
        [DispId(19)]
        string VerifyAllowData([MarshalAs(UnmanagedType.BStr)] string sPassword, int lType, int lProType);
        [DispId(20)]
        bool ChangePIN([MarshalAs(UnmanagedType.BStr)] string sOldPassword, [MarshalAs(UnmanagedType.BStr)] string sNewPassword);
        /// <summary>
        /// DispId 10 is declared after 20. Because dispatch goes by the number and not by position,
        /// this ordering has no effect.
        /// </summary>
        [DispId(10)]
        bool SetLicence([MarshalAs(UnmanagedType.BStr)] string sPassword, int lAllowDate, int lMode);
        [DispId(21)]
        string OpenEKey([MarshalAs(UnmanagedType.BStr)] string password);
        [DispId(22)]
        string GetAEKeyCertListWithExpireDate();
        [DispId(23)]
        string CreateAsn1Seal([MarshalAs(UnmanagedType.BStr)] string sPassword, [MarshalAs(UnmanagedType.BStr)] string sEsID, int nSealType, [MarshalAs(UnmanagedType.BStr)] string sSealName, [MarshalAs(UnmanagedType.BStr)] string sCertList, [MarshalAs(UnmanagedType.BStr)] string sValidStart, [MarshalAs(UnmanagedType.BStr)] string sValidEnd, [MarshalAs(UnmanagedType.BStr)] string sPictureType, [MarshalAs(UnmanagedType.BStr)] string sPictureData, int nPicWidth, int nPicHeight);
        [DispId(24)]
        string TestDemo();
        /// <summary>
        /// All twelve arguments are positional, so the sequence here has to follow the server's
        /// definition. For example, sCertList comes before sSealName, which is the opposite of
        /// CreateAsn1Seal at DispId 23.
        /// </summary>
        [DispId(25)]
        string CreateAsn1SealPfx([MarshalAs(UnmanagedType.BStr)] string sPfx, [MarshalAs(UnmanagedType.BStr)] string sPfxPass, [MarshalAs(UnmanagedType.BStr)] string sEsID, int nSealType, [MarshalAs(UnmanagedType.BStr)] string sCertList, [MarshalAs(UnmanagedType.BStr)] string sSealName, [MarshalAs(UnmanagedType.BStr)] string sValidStart, [MarshalAs(UnmanagedType.BStr)] string sValidEnd, [MarshalAs(UnmanagedType.BStr)] string sPictureType, [MarshalAs(UnmanagedType.BStr)] string sPictureData, int nPicWidth, int nPicHeight);
        [DispId(26)]
        string GetSignDataOnlineGM([MarshalAs(UnmanagedType.BStr)] string sCertName, [MarshalAs(UnmanagedType.BStr)] string sPassword, [MarshalAs(UnmanagedType.BStr)] string hashdata);
        [DispId(27)]
        bool WriteLocalDataToEKeyGM([MarshalAs(UnmanagedType.BStr)] string sPassword, [MarshalAs(UnmanagedType.BStr)] string sSealFile, int lMode);
        /// <summary>
        /// Unlike SetLicence at DispId 10, which takes two ints after the password, this member
        /// takes all three arguments as BSTRs. The two are separate server members with separate
        /// ids.
        /// </summary>
        [DispId(28)]
        bool SetLicenceGM([MarshalAs(UnmanagedType.BStr)] string sPassword, [MarshalAs(UnmanagedType.BStr)] string sAllowDate, [MarshalAs(UnmanagedType.BStr)] string lMode);
        [DispId(29)]
        string GetSignDataOnlineBatch([MarshalAs(UnmanagedType.BStr)] string sCertName, [MarshalAs(UnmanagedType.BStr)] string sPassword, [MarshalAs(UnmanagedType.BStr)] string sHashs);
        [DispId(30)]
        string GetSignDataOnlineBatchGM([MarshalAs(UnmanagedType.BStr)] string sCertName, [MarshalAs(UnmanagedType.BStr)] string sPassword, [MarshalAs(UnmanagedType.BStr)] string sHashs);
        /// <summary>
        /// 0x1f is 31, so the hexadecimal ids continue the decimal run that ended at 30.
        /// </summary>
        [DispId(0x1f)]
        string GetLocalFilePath();
        [DispId(0x20)]
        string GetSealBase64([MarshalAs(UnmanagedType.BStr)] string strFilePath);
        [DispId(0x21)]
        string GetTmpFilePath();
        /// <summary>
        /// A void member discards whatever Invoke returns, so a failing HRESULT is the only way a
        /// problem reaches the caller, as a COMException.
        /// </summary>
        [DispId(0x22)]
        void DeleteTmpFile([MarshalAs(UnmanagedType.BStr)] string strFilePath);
        [DispId(0x23)]
        string SignString([MarshalAs(UnmanagedType.BStr)] string strSourceString, [MarshalAs(UnmanagedType.BStr)] string strPassword, [MarshalAs(UnmanagedType.BStr)] string strCN);
        [DispId(0x24)]
        string VerifyString([MarshalAs(UnmanagedType.BStr)] string strSourceString, [MarshalAs(UnmanagedType.BStr)] string strSignedString);
        [DispId(0x25)]
        string GetCertListFullNameFromIE();
        [DispId(0x26)]
        string GetAEKeyCertListFullName();
        [DispId(0x27)]
        string GetEKeyPic([MarshalAs(UnmanagedType.BStr)] string sPassword, int lMode);
        /// <summary>
        /// Decimal 40 is 0x28, filling the gap between 0x27 and 0x29.
        /// </summary>
        [DispId(40)]
        string WriteEKeyPic([MarshalAs(UnmanagedType.BStr)] string sPassword, [MarshalAs(UnmanagedType.BStr)] string sPic);
        [DispId(0x29)]
        string DeleteEKeyFile([MarshalAs(UnmanagedType.BStr)] string strPsw, int nType);
        [DispId(0x2a)]
        string DeleteAllEKeyFile([MarshalAs(UnmanagedType.BStr)] string strPsw);
        [DispId(0x2b)]
        string WriteEKeyFile([MarshalAs(UnmanagedType.BStr)] string strPsw, int nType, [MarshalAs(UnmanagedType.BStr)] string strFile);
        [DispId(0x2c)]
        string GetEKeyRemarkTime([MarshalAs(UnmanagedType.BStr)] string strPsw);
        [DispId(0x2d)]
        string DoWebSealByEKey([MarshalAs(UnmanagedType.BStr)] string sDN, [MarshalAs(UnmanagedType.BStr)] string sPsw, [MarshalAs(UnmanagedType.BStr)] string sBoundId, [MarshalAs(UnmanagedType.BStr)] string sBoundVal, [MarshalAs(UnmanagedType.BStr)] string sDataId);
        [DispId(0x2e)]
        bool Ink2Png2([MarshalAs(UnmanagedType.BStr)] string InkFileName, int nWidth, [MarshalAs(UnmanagedType.BStr)] string PngFileName);
        [DispId(0x2f)]
        string DoWebSealGetBoundId([MarshalAs(UnmanagedType.BStr)] string sSealInfo);
        [DispId(0x30)]
        string DoWebSealVerify([MarshalAs(UnmanagedType.BStr)] string sValue, [MarshalAs(UnmanagedType.BStr)] string sSealInfo);
        [DispId(0x31)]
        string GetCertListDetailFromIE();
        /// <summary>
        /// Decimal 50 is 0x32, which sits between 0x31 and 0x33.
        /// </summary>
        [DispId(50)]
        string GetAEKeyCertListDetail();
        [DispId(0x33)]
        string DeleteAEKeyCert([MarshalAs(UnmanagedType.BStr)] string sCert, [MarshalAs(UnmanagedType.BStr)] string sPsw);
        /// <summary>
        /// 0x34 (52) is the highest id declared. A new member needs an id the server actually
        /// recognises, not simply the next free number.
        /// </summary>
        [DispId(0x34)]
        string GetCertBitLength([MarshalAs(UnmanagedType.BStr)] string strCertName);
    }
}
