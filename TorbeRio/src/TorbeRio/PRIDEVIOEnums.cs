namespace TorbeRio
{
	/// <summary>
	/// 印章显示方式（UTCESData.m_lEntityShow）。1 为 BuildSealDatFromPfx 写入的普通签章，0 为未指定。
	/// </summary>
	public enum PRIDEVIOSealType
	{
		UTCST_Page = 2,
		/// <summary>对象引用：不校验文档特征码，验证时视为无效</summary>
		UTCST_ObjectReference = 3
	}

	/// <summary>
	/// 签章引擎返回码
	/// </summary>
	public enum PRIDEVIOSealerErrorCode
	{
		PRIDEVIO_SUCCESS = 0,
		PRIDEVIO_TM_HASH_ERR = 1,
		PRIDEVIO_TM_ESVALUE_ERR = 2,
		ESRF_sf_photo_del_fail = 3,
		FWLX_res_not_support = 4,
		/// <summary>签章服务器拒绝用户名或密码</summary>
		PRIDEVIO_USER_ERR = 5,
		/// <summary>连不上签章服务器</summary>
		PRIDEVIO_SERVER_ERR = 6
	}

	/// <summary>
	/// 签章方式（UTCESData.m_lSealFunction）。0 为带 PFX 的印章数据，1 为已用 PFX 签名的印章数据。
	/// </summary>
	public enum PRIDEVIOSealerFunction
	{
		PRIDEVIO_SEAL_FUNCTION_NET = 2,
		PRIDEVIO_SEAL_FUNCTION_PALLET = 3
	}

	/// <summary>
	/// 签章引擎选项
	/// </summary>
	public enum PRIDEVIOSealerLanguage
	{
		PRIDEVIO_SEAL_TYPE_BATCH = 1,
		PRIDEVIO_SEAL_LOCK_YES = 1,
		PRIDEVIO_SEAL_SHOW_OPEN = 1
	}
}
