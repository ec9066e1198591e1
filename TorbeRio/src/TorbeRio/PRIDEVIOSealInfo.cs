/*
 * Plain data holder for a seal's page placement, size, page range and identifying strings, with
 * defaults marking an invalid, unplaced seal.
 */
namespace TorbeRio
{
	/// <summary>
	/// 印章信息
	/// </summary>
	public class PRIDEVIOSealInfo
	{
		public float sealX = 0;
		public float sealY = 0;
		public float sealWidth = 0;
		public float sealHeight = 0;
		public bool isValid = false;
		public int objectID = -1;
		public int pageNo = -1;
		public string hashCode;
		public string keyInfo;
		public int sealType = 0;
		public int sealPosition = 0;
		public int sealOffset = 0;
		public int sealStartPage;
		public int sealEndPage;
		public bool isSeal = true;
	}
}
