using System;
using System.IO;
using System.Text;

namespace TorbeRio
{
	/// <summary>
	/// 印章实体文件格式的编解码与文件工具。
	/// 加密即 Base64 编码（字符串先转 UTF-8），结果只含 ASCII 字母、数字与 "+/="，
	/// 可放入 PdfString、文件以及 "\r\n--END--\r\n" 分隔的字段中。
	/// </summary>
	public class PRIDEVIOEnDe
	{
		// Latin-1 maps each byte to one char and back, so s2b and b2s are inverses for any bytes.
		private static readonly Encoding _latin1 = Encoding.GetEncoding(28591);

		/// <summary>
		/// 加密字符串
		/// </summary>
		public static string PRIDEVIOEncryptString(string s)
		{
			return PRIDEVIOEncryptBytes(Encoding.UTF8.GetBytes(s ?? ""));
		}

		/// <summary>
		/// 解密字符串，失败返回空串
		/// </summary>
		public static string PRIDEVIODecryptString(string s)
		{
			return Encoding.UTF8.GetString(PRIDEVIODecryptToBytes(s));
		}

		/// <summary>
		/// 加密字节
		/// </summary>
		public static string PRIDEVIOEncryptBytes(byte[] b)
		{
			if (b == null)
				return "";
			return Convert.ToBase64String(b);
		}

		/// <summary>
		/// 解密为字节，失败返回空数组
		/// </summary>
		public static byte[] PRIDEVIODecryptToBytes(string s)
		{
			try
			{
				return Convert.FromBase64String((s ?? "").Trim());
			}
			catch (FormatException)
			{
				return new byte[0];
			}
		}

		public static byte[] s2b(string s)
		{
			return _latin1.GetBytes(s);
		}

		public static string b2s(byte[] b)
		{
			return _latin1.GetString(b);
		}

		/// <summary>
		/// 字符串转整数，非数字返回 0
		/// </summary>
		public static int s2i(string s)
		{
			int i;
			return int.TryParse((s ?? "").Trim(), out i) ? i : 0;
		}

		/// <summary>
		/// 按分隔串分割；keepEmpty 为 true 时空字段保留在原位置
		/// </summary>
		public static string[] split(string s, string flag, bool keepEmpty)
		{
			return (s ?? "").Split(new string[] { flag }, keepEmpty ? StringSplitOptions.None : StringSplitOptions.RemoveEmptyEntries);
		}

		/// <summary>
		/// 读文件，失败返回 null
		/// </summary>
		public static byte[] readfile(string fileName)
		{
			try
			{
				return File.ReadAllBytes(fileName);
			}
			catch (Exception)
			{
				return null;
			}
		}

		public static bool writefile(string fileName, byte[] data)
		{
			return writefile(fileName, data, false);
		}

		/// <summary>
		/// 写文件，append 为 true 时追加
		/// </summary>
		public static bool writefile(string fileName, byte[] data, bool append)
		{
			using (FileStream fs = new FileStream(fileName, append ? FileMode.Append : FileMode.Create, FileAccess.Write))
			{
				if (data != null)
					fs.Write(data, 0, data.Length);
			}
			return true;
		}

		public static string createTempFile(string ext)
		{
			return createTempFile("utc", ext);
		}

		/// <summary>
		/// 在临时目录建一个空文件并返回其路径
		/// </summary>
		public static string createTempFile(string prefix, string ext)
		{
			string fileName = Path.Combine(Path.GetTempPath(), prefix + Guid.NewGuid().ToString("N") + "." + ext);
			File.WriteAllBytes(fileName, new byte[0]);
			return fileName;
		}

		/// <summary>
		/// 写日志到文件和/或控制台
		/// </summary>
		public static void log(string msg, bool bLogFile, string sLogFile, bool bLogConsole)
		{
			string line = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff") + " " + msg + Environment.NewLine;
			if (bLogFile && !string.IsNullOrEmpty(sLogFile))
				writefile(sLogFile, Encoding.UTF8.GetBytes(line), true);
			if (bLogConsole)
				Console.Write(line);
		}

		/// <summary>
		/// 自 1970-01-01 (UTC) 起的毫秒数
		/// </summary>
		public static long time()
		{
			return (DateTime.UtcNow.Ticks - new DateTime(1970, 1, 1).Ticks) / 10000;
		}
	}
}
