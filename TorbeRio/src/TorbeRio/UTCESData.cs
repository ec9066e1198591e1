/*
 * Holds every field of an electronic seal record and converts it to and from an encrypted text
 * form. GetSealEntity joins the fields in a fixed order, separated by splitFlag and framed by a
 * begin and an end marker, then encrypts the result; ExportFile writes that to disk. ImportFile
 * reads a file and passes the bytes to SetEntryData, which decrypts, splits and assigns each piece
 * by its position, so the write order and the read positions must stay in step. GetSealLog builds
 * a separate, unencrypted summary of some of the fields with its own separator.
 */
using System;
namespace TorbeRio
{
	////////////////////////////////////////////////////////////	
	//	类 UTCESData 用来保存电子印章的全部信息
	//
	//////////////////////////////////////////////////////////

	public class UTCESData
	{
		/// <summary>
		/// Separator between serialized fields; a field value containing this sequence would shift
		/// every later position when read back.
		/// </summary>
		private string splitFlag="\r\n--END--\r\n";
		public string m_sVersion;
		/// <summary>
		/// Starts at -1, and keeps that value if the imported data leaves position 1 empty.
		/// </summary>
		public int m_lSealFunction=-1;
		public int m_lOption;
		public int m_lEntityShow;
		public int m_lAllowViewMode;
		public int m_bLockInfo;		//修改字段和印章文件位置
		public int m_bLockFile;		//禁止修改文件
		public string m_sCodingString="";
		public string m_sDigest="";
		public bool m_bSealInvalidated;
		public bool m_bInitSealInvalidated;
		public bool m_bResealChanged;
		/// <summary>
		/// Filled from positions 12 to 17; SetEntryData blanks all six first, so lines from an
		/// earlier import never survive.
		/// </summary>
		public string[] m_sResealLines=new string[6] ;
		public string m_sPrintCtrlPassword="";
		public string m_sPrintPassword="";
		public int m_lSealPageNo;
		public int m_lPrintNum;
		public int m_lPrintCurNum;
		public string m_sServer="";
		public string m_sUserID="";
		public string m_sUserCompany="";
		public string m_sUserDepartment="";
		public string m_sUserName="";
		public string m_sUserPosition="";
		public string m_sReason="";
		public string m_sLocation="";
		public long m_dtUserTime;
		public string m_sSealName="";
		public string m_sSealBody="";
		public string m_sSignatureName="";
		public string m_sSignatureBody="";
		public string m_sCertName="";
		public string m_sCertBody="";
		public string m_sWaterMarkName1="";
		public string m_sWaterMarkBody1="";
		public string m_sWaterMarkName2="";
		public string m_sWaterMarkBody2="";
		public string m_sWaterMarkName3="";
		public string m_sWaterMarkBody3="";
		public string m_sVerifyMessageName="";
		public string m_sVerifyMessageBody="";
		public string m_sTimeStampName="";
		public string m_sTimeStampBody="";
		public bool m_bFileWasLocked;
		/// <summary>
		/// Neither position field is read by SetEntryData or written by GetSealEntity, so both only
		/// hold what callers set directly.
		/// </summary>
		public string m_lSealXPosition="";	//签章位置
		public string m_lSealYPosition="";

	//--------- 以上是UTCESData 的变量定义 ------

		public bool SetEntryData(byte [] keyData )
		{
			String s=TorbeRio.PRIDEVIOEnDe.PRIDEVIODecryptString(TorbeRio.PRIDEVIOEnDe.b2s(keyData));
			String[] arr=TorbeRio.PRIDEVIOEnDe.split(s,splitFlag,true);	//分割字符串
			int m=arr.Length ;
			m_sResealLines[0]="";
			m_sResealLines[1]="";
			m_sResealLines[2]="";
			m_sResealLines[3]="";
			m_sResealLines[4]="";
			m_sResealLines[5]="";
			// Only positions 1 to 49 are read. Position 0 is the begin marker and position 50 the
			// end marker, so both are ignored; a shorter array leaves the later fields unchanged.
			for(  int i=0;i<m && i<=49; i++)
			{
				// An empty piece keeps the field's current value instead of clearing it, so
				// importing into a used instance can mix old and new values.
				if( arr[i].Length ==0 )continue;
		
				switch(i)
				{
					case 1:
						m_lSealFunction=TorbeRio.PRIDEVIOEnDe.s2i(arr[i]);
						break;
					// int.Parse throws on non-numeric text and SetEntryData does not catch it, so
					// ImportFile returns false with the earlier positions already assigned.
					case 2:m_lOption = int.Parse(arr[i]);break;
					case 3:m_lEntityShow = int.Parse(arr[i]);break;
					case 4:m_lAllowViewMode=int.Parse(arr[i]);break;
					case 5:m_bLockInfo=int.Parse(arr[i]);break;
					case 6:m_bLockFile=int.Parse(arr[i]);break;
					case 7:m_sCodingString=arr[i];break;
					// Stored lower-cased, so a digest written with uppercase letters comes back
					// changed.
					case 8:m_sDigest=arr[i];m_sDigest=m_sDigest.ToLower();break;
					// Only the exact text "1" gives true; "0", "true" or anything else gives
					// false, matching the 1 or 0 that GetSealEntity writes.
					case 9:if(arr[i]=="1")m_bSealInvalidated=true;else m_bSealInvalidated=false;break;
					case 10:if(arr[i]=="1")m_bInitSealInvalidated=true;else m_bInitSealInvalidated=false;break;
					case 11:if(arr[i]=="1")m_bResealChanged=true;else m_bResealChanged=false;break;
					case 12:m_sResealLines[0]=arr[i];break;
					case 13:m_sResealLines[1]=arr[i];break;
					case 14:m_sResealLines[2]=arr[i];break;
					case 15:m_sResealLines[3]=arr[i];break;
					case 16:m_sResealLines[4]=arr[i];break;
					case 17:m_sResealLines[5]=arr[i];break;
					case 18:m_sPrintCtrlPassword=arr[i];break;
					case 19:m_sPrintPassword=arr[i];break;
					case 20:m_lPrintNum=int.Parse(arr[i]);break;
					case 21:m_lPrintCurNum=int.Parse(arr[i]);break;
					case 22:m_sServer=arr[i];break;
					case 23:m_sUserID=arr[i];break;
					case 24:m_sUserCompany=arr[i];break;
					case 25:m_sUserDepartment=arr[i];break;
					case 26:m_sUserName=arr[i];break;
					case 27:m_sUserPosition=arr[i];break;
					case 28:m_sReason=arr[i];break;
					case 29:m_sLocation=arr[i];break;
					case 30:m_dtUserTime=long.Parse(arr[i]);break;
					case 31:m_sSealName=arr[i];break;
					case 32:m_sSealBody=arr[i];break;
					case 33:m_sSignatureName=arr[i];break;
					case 34:m_sSignatureBody=arr[i];break;
					case 35:m_sCertName=arr[i];break;
					case 36:m_sCertBody=arr[i];break;
					case 37:m_sWaterMarkName1=arr[i];break;
					case 38:m_sWaterMarkBody1=arr[i];break;
					case 39:m_sWaterMarkName2=arr[i];break;
					case 40:m_sWaterMarkBody2=arr[i];break;
					case 41:m_sWaterMarkName3=arr[i];break;
					case 42:m_sWaterMarkBody3=arr[i];break;
					case 43:m_sVerifyMessageName=arr[i];break;
					case 44:m_sVerifyMessageBody=arr[i];break;
					// Position 45 is the time stamp body and 47 its name, the reverse of the other
					// name/body pairs, matching the write order in GetSealEntity.
					case 45:m_sTimeStampBody=arr[i];break;
					case 46:if(arr[i]=="1")m_bFileWasLocked=true;else m_bFileWasLocked=false;break;
					case 47:m_sTimeStampName=arr[i];break;
					case 48:m_sVersion=arr[i];break;
					case 49:m_lSealPageNo =int.Parse(arr[i]);break;
					default:break;
				}
			}
			// Always true; parse failures surface as exceptions instead.
			return true;
		}
		//导入印章数据
		public bool ImportFile(string sFileName)
		{
			try
			{
				// Any exception from reading, decrypting or parsing is caught below and reported
				// as false.
				SetEntryData(PRIDEVIOEnDe.readfile(sFileName));
			}
			catch (Exception) 
			{
				return false;
			}
		
			return true;
		}
		public string GetSealEntity(){
		
			string s="";
			string strTmp="";
			string endStr=splitFlag;
			try
			{
				strTmp="";
				// Position 0: begin marker, skipped by SetEntryData.
				strTmp+="UTCESealEntityBeging - Chenming -2004";
				strTmp+=endStr;
			
				// Numbers are appended through string concatenation using their default text form,
				// so -1 becomes "-1", which the parse calls in SetEntryData read back.
				strTmp+=m_lSealFunction;
				strTmp+=endStr;
				strTmp+=m_lOption;
				strTmp+=endStr;
				strTmp+=m_lEntityShow;
				strTmp+=endStr;
				strTmp+=m_lAllowViewMode;
				strTmp+=endStr;
			
				strTmp+=m_bLockInfo;
				strTmp+=endStr;
				strTmp+=m_bLockFile;
				strTmp+=endStr;

				strTmp+=m_sCodingString;
				strTmp+=endStr;
				strTmp+=m_sDigest;
				strTmp+=endStr;
			
				// Booleans are written as "1" or "0", the only forms SetEntryData tells apart.
				if(m_bSealInvalidated==true)
					strTmp+="1";
				else
					strTmp+="0";
				strTmp+=endStr;
			
				if(m_bInitSealInvalidated==true)
					strTmp+="1";
				else
					strTmp+="0";
				strTmp+=endStr;
			
				if(m_bResealChanged==true)
					strTmp+="1";
				else
					strTmp+="0";
				strTmp+=endStr;
			
				strTmp+=this.m_sResealLines[0];
				strTmp+=endStr;
				strTmp+=this.m_sResealLines[1];
				strTmp+=endStr;
				strTmp+=this.m_sResealLines[2];
				strTmp+=endStr;
				strTmp+=this.m_sResealLines[3];
				strTmp+=endStr;
				strTmp+=this.m_sResealLines[4];
				strTmp+=endStr;
				strTmp+=this.m_sResealLines[5];
				strTmp+=endStr;
			
				strTmp+=m_sPrintCtrlPassword;
				strTmp+=endStr;
				strTmp+=m_sPrintPassword;
				strTmp+=endStr;
				strTmp+=m_lPrintNum;
				strTmp+=endStr;
				strTmp+=m_lPrintCurNum;
				strTmp+=endStr;
			
				strTmp+=m_sServer;
				strTmp+=endStr;
				strTmp+=m_sUserID;
				strTmp+=endStr;
				strTmp+=m_sUserCompany;
				strTmp+=endStr;
				strTmp+=m_sUserDepartment;
				strTmp+=endStr;
				strTmp+=m_sUserName;
				strTmp+=endStr;
				strTmp+=m_sUserPosition;
				strTmp+=endStr;
				strTmp+=m_sReason;
				strTmp+=endStr;
				strTmp+=m_sLocation;
				strTmp+=endStr;
				strTmp+=m_dtUserTime;
				strTmp+=endStr;
			
				strTmp+=m_sSealName;
				strTmp+=endStr;
				strTmp+=m_sSealBody;
				strTmp+=endStr;
				strTmp+=m_sSignatureName;
				strTmp+=endStr;
				strTmp+=m_sSignatureBody;
				strTmp+=endStr;
				strTmp+=m_sCertName;
				strTmp+=endStr;
				strTmp+=m_sCertBody;
				strTmp+=endStr;
			
				strTmp+=m_sWaterMarkName1;
				strTmp+=endStr;
				strTmp+=m_sWaterMarkBody1;
				strTmp+=endStr;
				strTmp+=m_sWaterMarkName2;
				strTmp+=endStr;
				strTmp+=m_sWaterMarkBody2;
				strTmp+=endStr;
				strTmp+=m_sWaterMarkName3;
				strTmp+=endStr;
				strTmp+=m_sWaterMarkBody3;
				strTmp+=endStr;
			
			
				strTmp+=m_sVerifyMessageName;
				strTmp+=endStr;
				strTmp+=m_sVerifyMessageBody;
				strTmp+=endStr;
				// Time stamp body comes before the locked flag and the time stamp name, giving
				// positions 45, 46 and 47.
				strTmp+=m_sTimeStampBody;
				strTmp+=endStr;
				if(m_bFileWasLocked==true)
					strTmp+="1";
				else
					strTmp+="0";
				strTmp+=endStr;
				strTmp+=m_sTimeStampName;
				strTmp+=endStr;
				// m_sVersion has no initializer; concatenating null adds nothing, so an unset
				// version is written as an empty field and skipped on import.
				strTmp+=m_sVersion;
				strTmp+=endStr;
				strTmp+=m_lSealPageNo;
				strTmp+=endStr;
			
			
				// End marker lands at position 50, beyond the range SetEntryData reads.
				strTmp+="UTCESealEntityEnd - Chenming -2004 \r\n";
				// If anything above throws, s stays empty, and ExportFile treats that as failure.
				s=TorbeRio.PRIDEVIOEnDe.PRIDEVIOEncryptString(strTmp);
			
			}
			catch(Exception)
			{
			}
		
			return s;
		}
		//导出印章数据到文件文件
		public Boolean ExportFile(string fileName){
		
			try
			{
				string s=GetSealEntity();
				// An empty result means GetSealEntity failed, so no file is written.
				if(s==null || s.Length==0)return false;
				TorbeRio.PRIDEVIOEnDe.writefile(fileName,TorbeRio.PRIDEVIOEnDe.s2b(s));
			}
			catch (Exception) 
			{
				return false;
			}
		
			return true;
		}
		/// <summary>
		/// Builds an unencrypted summary of selected fields, each followed by "\r\n--LOG--\r\n";
		/// for example m_lSealFunction -1 gives "-1" then the separator. Unlike GetSealEntity it
		/// omits passwords, print counts, bodies and names of seal, certificate and watermarks.
		/// </summary>
		public string GetSealLog()
		{	
			string s="";
			string strTmp=String.Format("{0}\r\n--LOG--\r\n",this.m_lSealFunction);
	
			s+=strTmp;
			strTmp=String.Format("{0}\r\n--LOG--\r\n",this.m_lOption);
			s+=strTmp;
			strTmp=String.Format("{0}\r\n--LOG--\r\n",this.m_lEntityShow);
			s+=strTmp;
			strTmp=String.Format("{0}\r\n--LOG--\r\n",this.m_lAllowViewMode);
			s+=strTmp;
			strTmp=String.Format("{0}\r\n--LOG--\r\n",this.m_bLockInfo);
			s+=strTmp;
			strTmp=String.Format("{0}\r\n--LOG--\r\n",this.m_bLockFile);
			s+=strTmp;
			strTmp=this.m_sCodingString;
			s+=strTmp;
			s+="\r\n--LOG--\r\n";
			strTmp=this.m_sDigest;
			s+=strTmp;
			s+="\r\n--LOG--\r\n";
			// Booleans are logged as 1 or 0 through the conditional expression.
			strTmp=String.Format("{0}\r\n--LOG--\r\n",(this.m_bSealInvalidated==true)?1:0);
			s+=strTmp;
			strTmp=String.Format("{0}\r\n--LOG--\r\n",(this.m_bInitSealInvalidated==true)?1:0);
			s+=strTmp;
			strTmp=String.Format("{0}\r\n--LOG--\r\n",(this.m_bResealChanged==true)?1:0);
			s+=strTmp;
			strTmp=this.m_sServer;
			s+=strTmp;
			s+="\r\n--LOG--\r\n";
			strTmp=this.m_sUserCompany;
			s+=strTmp;
			s+="\r\n--LOG--\r\n";
			strTmp=this.m_sUserDepartment;
			s+=strTmp;
			s+="\r\n--LOG--\r\n";
			// When the fourth reseal line is non-empty it replaces m_sUserName in the log.
			if(m_sResealLines[3]=="")
				strTmp=this.m_sUserName;
			else
				strTmp=m_sResealLines[3];
			s+=strTmp;
			s+="\r\n--LOG--\r\n";
			strTmp=this.m_sUserPosition;
			s+=strTmp;
			s+="\r\n--LOG--\r\n";
			strTmp=this.m_sReason;
			s+=strTmp;
			s+="\r\n--LOG--\r\n";
			strTmp=this.m_sLocation;
			s+=strTmp;
			s+="\r\n--LOG--\r\n";
			strTmp=String.Format("{0}\r\n--LOG--\r\n",m_dtUserTime);
			s+=strTmp;
			// The time entry already ends with --LOG--, so each record closes with that separator
			// followed by --LOGLINE--.
			s+="\r\n--LOGLINE--\r\n";  
		
			return s;
		}
	}
}
