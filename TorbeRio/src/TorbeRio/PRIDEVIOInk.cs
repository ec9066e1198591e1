/*
 * Decodes a marked, encrypted handwriting record into strokes of points and pressures, then
 * renders it as a single-frame GIF scaled to a requested width. StreamIn must run first: it fills
 * the stroke list and computes the pixel bounding box of all points (TmpX, TmpY, TmpWidth,
 * TmpHeight). Both draw overloads use that box to size the bitmap, and each stroke's DrawStroke
 * uses it to shift and scale its segments. Point coordinates are stored per mille of each stroke's
 * own extent, and every integer in the decoded data is a four-byte little-endian value.
 */
using System;
using System.Collections;
using System.Drawing;
using System.IO;
using Gif.Components;

namespace TorbeRio
{
	/// <summary>
	/// 笔迹类
	/// </summary>
	public class PRIDEVIOInk
	{
		/// <summary>
		/// Holds ZYCStroke entries in decode order; StreamIn appends without clearing, so calling
		/// it twice on one instance accumulates strokes.
		/// </summary>
		private ArrayList list = new ArrayList();// 笔段数组
		private int m_nXExtent;		//签章宽
		private int	m_nYExtent;    //签章高
		/// <summary>
		/// Set by StreamIn to the smallest pixel X and Y over all points; DrawStroke subtracts them
		/// so the drawing starts at the bitmap origin.
		/// </summary>
		private int TmpX;			//偏移量
		private int TmpY;			//偏移量
		/// <summary>
		/// Pixel span of all points; draw derives the image height from their ratio, and DrawStroke
		/// derives its scale percentage from them.
		/// </summary>
		private int TmpWidth;		//笔迹实际宽
		private int TmpHeight;		//笔迹实际高

		/// <summary>
		/// 解析有效笔迹的解密串
		/// </summary>
		/// <param name="ink"></param>
		/// <returns></returns>
		public bool StreamIn(string ink) 
		{
			// The marker is "PRIDEVIOInk Data" (16 characters) or "ZYCInk Data" (11 characters).
			if (ink == null || ink.Length < 11)
				return false;
			//去掉前部特征串
			string marker = ink.Substring(0, ink.StartsWith("PRIDEVIOInk Data") ? 16 : 11);
			//获取解密串
			if(!marker.Equals("PRIDEVIOInk Data") && !marker.Equals("ZYCInk Data"))
			{
				return false;
			}
			// Everything after the marker is the encrypted payload.
			string payload = ink.Substring(marker.Length);
			//解密
			byte[] inkBytes = PRIDEVIOEnDe.PRIDEVIODecryptToBytes(payload);
			//获取笔迹数据
			if (inkBytes.Length <= 12)
				return false;
			// The header is three ints: stroke count, width and height, which is why more than 12
			// bytes are required. offsetIndex always points at the start of the last field read,
			// so each following read first advances it by four.
			byte[] tmpBytes = new byte[4];
			int offsetIndex = 0;
			//笔段数量
			Array.Copy(inkBytes, offsetIndex, tmpBytes, 0, 4);
			int nStroke = byte2int(tmpBytes);
			offsetIndex += 4;
			//笔迹宽
			Array.Copy(inkBytes, offsetIndex, tmpBytes, 0, 4);
			m_nXExtent = byte2int(tmpBytes);
			offsetIndex += 4;
			//笔迹高
			Array.Copy(inkBytes, offsetIndex, tmpBytes, 0, 4);
			m_nYExtent = byte2int(tmpBytes);
			if (nStroke <= 0)
				return false;
			//笔迹点序列
			for(int i=0;i<nStroke;i++)
			{
				ZYCStroke stroke = new PRIDEVIOInk.ZYCStroke();
				// Stroke data starts four bytes past the last field read. The stroke gets a copy
				// of every remaining byte and returns the relative offset of its own last field,
				// which is added here. For example, a stroke with zero points returns 16, so the
				// next stroke starts at 12+16+4 = 32.
				offsetIndex += 4;
				// Stops early when the declared count exceeds the data, leaving fewer strokes in
				// the list than nStroke.
				if((inkBytes.Length-offsetIndex) <= 0)
					break;
				byte[] tmpPoint = new byte[(inkBytes.Length - offsetIndex)];
				Array.Copy(inkBytes, offsetIndex, tmpPoint, 0, tmpPoint.Length);
				offsetIndex += stroke.StreamIn(tmpPoint);
				list.Add(stroke);
			}
			//分析笔迹最大最小宽高
			int nMinX = -1;		//水平最小坐标
			int nMinY = -1;		//垂直最小坐标
			int nMaxX = 0;		//水平最大坐标
			int nMaxY = 0;		//垂直最大坐标
			POINT point = new POINT();
			//先进行百分比换算
			for(int i=0;i<nStroke;i++)
			{
				if(list.Count <= i)
					break;
				ZYCStroke stroke = (ZYCStroke)list[i];
				if(stroke == null)
					break;
				for(int j=0;j<stroke.m_nNumPoints;j++)
				{
					if(stroke.m_pPoints.Count <= j)
						break;

					point.x = ((POINT)stroke.m_pPoints[j]).x;
					point.y = ((POINT)stroke.m_pPoints[j]).y;
					//按百分比换算象素坐标
					point.x = point.x * stroke.m_nXExtent / 1000;
					point.y = point.y * stroke.m_nYExtent / 1000;
					// A minimum of -1 counts as not yet set: the first point starts both the minimum
					// and the maximum.
					if (nMinX == -1)
					{
						nMinX = point.x;
						nMaxX = point.x;
					}
					else
					{
						if (nMinX > point.x)
							nMinX = point.x;
						if (nMaxX < point.x)
							nMaxX = point.x;
					}
					if (nMinY == -1)
					{
						nMinY = point.y;
						nMaxY = point.y;
					}
					else
					{
						if (nMinY > point.y)
							nMinY = point.y;
						if (nMaxY < point.y)
							nMaxY = point.y;
					}
				}
			}
			TmpX = nMinX;
			TmpY = nMinY;
			// If no point was read, the minimums stay -1 and the maximums stay 0, so width and
			// height come out as 1.
			TmpWidth = nMaxX - nMinX;
			TmpHeight = nMaxY - nMinY;
			return true;
		}

		/// <summary>
		/// Returns GIF bytes, or null when nothing was decoded, the box is empty, the width yields
		/// a zero height or encoding fails. Height keeps the box aspect ratio with integer
		/// division: a 200x100 box and width 400 give 400x200.
		/// </summary>
		public byte[] draw(int width)
		{
			//第1步，判断要绘制的笔迹是否存在，如果存在则获取其数据
			if (list.Count <= 0)
			{
				return null;
			}
			if (TmpWidth <= 0 || TmpHeight <= 0)
				return null;
			//第2步，按指定尺寸绘制笔迹图象
			int height = width * TmpHeight / TmpWidth;
			if (width <= 0 || height <= 0)
				return null;
			// The white background is also the transparent colour set on the encoder below, so
			// only the strokes stay opaque.
			SolidBrush backBrush = new SolidBrush(Color.White);
			Bitmap objBitmap = new Bitmap(width, height);
			//获取笔迹图象的绘图环境
			Graphics objGraphics = Graphics.FromImage(objBitmap);
			//擦除笔迹图象背景，以便符合指定的背景颜色
			objGraphics.FillRectangle(backBrush, 0, 0, width, height);
			//开始绘制笔迹图象，第1步，循环绘制所有笔段
			int nStroke = list.Count;
			for (int i=0;i<nStroke;i++)
			{
				ZYCStroke stroke = (ZYCStroke)(list[i]);
				//绘制笔段
				stroke.DrawStroke(objGraphics, width, height, TmpWidth, TmpHeight, TmpX, TmpY);
			}
			//释放绘图环境
			objGraphics.Dispose();

			// The encoder writes to a path, so the image goes through a temporary file that is
			// read back and then deleted.
			string tmpFile = PRIDEVIOEnDe.createTempFile("gif");
			AnimatedGifEncoder gifEndCoder = new AnimatedGifEncoder();
			gifEndCoder.SetRepeat(0);
			gifEndCoder.Start(tmpFile);
			gifEndCoder.SetDelay(0);
			gifEndCoder.SetTransparent(Color.White);
			gifEndCoder.AddFrame(objBitmap);
			bool rtnBool = gifEndCoder.Finish();
			objBitmap.Dispose();
			backBrush.Dispose();
			if(rtnBool)
			{
				byte[] byteRtn =  PRIDEVIOEnDe.readfile(tmpFile);
				File.Delete(tmpFile);
				return byteRtn;
			}		
			return null;
		}

		/// <summary>
		/// Same rendering as draw(int), but writes the GIF to the given path and returns whether
		/// the encoder finished; a zero box height is caught by the height check.
		/// </summary>
		public bool draw(int width, string gif)
		{
			//第1步，判断要绘制的笔迹是否存在，如果存在则获取其数据
			if (list.Count <= 0)
			{
				return false;
			}
			if (TmpWidth <= 0)
				return false;
			//第2步，按指定尺寸绘制笔迹图象
			int height = width * TmpHeight / TmpWidth;
			if (width <= 0 || height <= 0)
				return false;
			SolidBrush backBrush = new SolidBrush(Color.White);

			Bitmap objBitmap = new Bitmap(width, height);
			//获取笔迹图象的绘图环境
			Graphics objGraphics = Graphics.FromImage(objBitmap);
			//擦除笔迹图象背景，以便符合指定的背景颜色
			objGraphics.FillRectangle(backBrush, 0, 0, width, height);
			//开始绘制笔迹图象，第1步，循环绘制所有笔段
			int nStroke = list.Count;
			for (int i=0;i<nStroke;i++)
			{
				ZYCStroke stroke = (ZYCStroke)(list[i]);
				//绘制笔段
				stroke.DrawStroke(objGraphics, width, height, TmpWidth, TmpHeight, TmpX, TmpY);
			}
			//释放绘图环境
			objGraphics.Dispose();			

			Gif.Components.AnimatedGifEncoder gifEndCoder = new AnimatedGifEncoder();
			gifEndCoder.SetRepeat(0);
			gifEndCoder.Start(gif);
			gifEndCoder.SetDelay(0);
			gifEndCoder.SetTransparent(Color.White);
			gifEndCoder.AddFrame(objBitmap);
			bool rtnBool = gifEndCoder.Finish();
			objBitmap.Dispose();
			backBrush.Dispose();
			return rtnBool;		
		}

		/// <summary>
		/// Combines four bytes as a little-endian signed int: 0x10,0,0,0 gives 16, and a top byte
		/// of 0xFF gives a negative value.
		/// </summary>
		public int byte2int(byte[] b)
		{			
			return (b[0] |			
                (b[1] << 8) |		
                (b[2] << 16) |		
                (b[3] << 24));   
		}

		/// <summary>
		/// 笔段类
		/// </summary>
		private class ZYCStroke
		{
			/// <summary>
			/// Stays -1 until StreamIn reads the count; drawing bounds its loop by this and by the
			/// list sizes.
			/// </summary>
			public int m_nNumPoints = -1;
			/// <summary>
			/// One pressure per point, in point order; a missing entry is treated as zero pressure
			/// when drawing.
			/// </summary>
			public ArrayList m_pPressures = new ArrayList();
			public ArrayList m_pPoints = new ArrayList();
			/// <summary>
			/// Packed with red in the low byte, then green, then blue, as DrawStroke unpacks it.
			/// </summary>
			public int m_nColor;
			public int m_nWidth;
			public int m_nXExtent;
			public int m_nYExtent;

			public int byte2int(byte[] b)
			{			
				return (b[0] |			
					(b[1] << 8) |		
					(b[2] << 16) |		
					(b[3] << 24));
			}
			
			/// <summary>
			/// Reads five ints (point count, colour, width, X and Y extent), then the X,Y pairs,
			/// then one pressure per point. Any exception, such as reading past the buffer, is
			/// swallowed and keeps whatever was already read. Returns the offset of the last field
			/// read.
			/// </summary>
			public int StreamIn(byte[] b) 
			{
				//笔迹点数量
				byte[] tmpBytes = new byte[4];
				int offsetIndex = 0;
				try
				{
					//笔迹点数量
					Array.Copy(b, offsetIndex, tmpBytes, 0, 4);
					m_nNumPoints = byte2int(tmpBytes);
					offsetIndex += 4;
					//笔迹点信息
					Array.Copy(b, offsetIndex, tmpBytes, 0, 4);
					m_nColor = byte2int(tmpBytes);
					offsetIndex += 4;
					Array.Copy(b, offsetIndex, tmpBytes, 0, 4);
					m_nWidth = byte2int(tmpBytes);
					offsetIndex += 4;
					Array.Copy(b, offsetIndex, tmpBytes, 0, 4);
					m_nXExtent = byte2int(tmpBytes);
					offsetIndex += 4;
					Array.Copy(b, offsetIndex, tmpBytes, 0, 4);
					m_nYExtent = byte2int(tmpBytes);
					if (m_nNumPoints <= 0)
						return offsetIndex;
					//笔迹点序列
					for(int i=0;i<m_nNumPoints;i++)
					{
						POINT point = new POINT();
						offsetIndex += 4;
						Array.Copy(b, offsetIndex, tmpBytes, 0, 4);
						point.x = byte2int(tmpBytes);
						offsetIndex += 4;
						Array.Copy(b, offsetIndex, tmpBytes, 0, 4);
						point.y = byte2int(tmpBytes);
						m_pPoints.Add(point);
					}
					//笔迹压力序列
					for(int j=0;j<m_nNumPoints;j++)
					{
						offsetIndex += 4;
						Array.Copy(b, offsetIndex, tmpBytes, 0, 4);
						m_pPressures.Add(byte2int(tmpBytes));
					}		
				}
				catch(Exception)
				{
				}
				return offsetIndex;
			}

			/// <summary>
			/// Draws one line per pair of consecutive points, so a stroke needs at least two points
			/// to show. nScalW is the smaller of the width and height ratios in percent: a 200x100
			/// box drawn into 400x200 gives 200.
			/// </summary>
			public bool DrawStroke(Graphics g2d, int TmpThisW, int TmpThisH, int TmpWidth, int TmpHeight, int TmpX, int TmpY)
			{
				bool gPressure = true;
				bool gScal = true;
				bool gAllEx = true;
				int nScal = 100;
	
				int nColor = m_nColor;
				int nStrokeWidth = m_nWidth;
				int nPressure;
				int nNumPoints = m_nNumPoints;
				int nIndex;

				int nXExt = m_nXExtent;
				int nYExt = m_nYExtent;
				POINT pointFrom = new POINT();
				POINT pointTo = new POINT();
				int nXPercent = 0;
				int nYPercent = 0;
				int nScalW = 100;
				if (TmpWidth > 0 && TmpHeight > 0)
				{
					nXPercent = TmpThisW * 100 / TmpWidth;
					nYPercent = TmpThisH * 100 / TmpHeight;
					nScalW = (nXPercent < nYPercent) ? nXPercent : nYPercent;
				}		
				
				for(nIndex =1; nIndex < nNumPoints; nIndex++)
				{
					if (m_pPoints.Count <= nIndex)
						break;
                    
					if(m_pPressures.Count <= nIndex)
					{
						nPressure = 0;
					}
					else
					{
						nPressure = (int)m_pPressures[nIndex];
					}

					// Zero pressure keeps the stored width unscaled. Otherwise the width is
					// pressure*3/512 (at least 1) scaled by nScalW, so pressure 512 at scale 200
					// gives 6.
					if (nPressure == 0 || !gPressure)
					{
						nStrokeWidth = m_nWidth;
					}
					else
					{
						nStrokeWidth = max(1, nPressure * 3 / 512);
						if (gScal)
						{
							nStrokeWidth = nStrokeWidth * nScalW / 100;
						}
						else
						{
							nStrokeWidth = nStrokeWidth * nScal / 100;
						}
					}
					pointFrom.x = ((POINT)m_pPoints[nIndex-1]).x;
					pointFrom.y = ((POINT)m_pPoints[nIndex-1]).y;
					pointTo.x = ((POINT)m_pPoints[nIndex]).x;
					pointTo.y = ((POINT)m_pPoints[nIndex]).y;
					//按百分比换算象素坐标

					if (gScal)
					{
						// Converts per mille to pixels, shifts by the box origin, then scales by
						// nScalW so the box fills the bitmap.
						pointFrom.x = pointFrom.x * (nXExt) / 1000 - TmpX;
						pointFrom.y = pointFrom.y * (nYExt) / 1000 - TmpY;
						pointTo.x = pointTo.x * (nXExt) / 1000 - TmpX;
						pointTo.y = pointTo.y * (nYExt) / 1000 - TmpY;
						if (nScalW > 0 && nScalW != 100)
						{
							pointFrom.x = pointFrom.x * nScalW / 100;
							pointFrom.y = pointFrom.y * nScalW / 100;
							pointTo.x = pointTo.x * nScalW / 100;
							pointTo.y = pointTo.y * nScalW / 100;
						}
					}
					else
					{
						if (gAllEx)
						{
							pointFrom.x = pointFrom.x * nXExt / 1000 - TmpX;
							pointFrom.y = pointFrom.y * nYExt / 1000 - TmpY;
							pointTo.x = pointTo.x * nXExt / 1000 - TmpX;
							pointTo.y = pointTo.y * nYExt / 1000 - TmpY;
						}
						else
						{
							pointFrom.x = pointFrom.x * nXExt / 1000;
							pointFrom.y = pointFrom.y * nYExt / 1000;
							pointTo.x = pointTo.x * nXExt / 1000;
							pointTo.y = pointTo.y * nYExt / 1000;
						}
						if (nScal > 0 && nScal != 100)
						{
							pointFrom.x = pointFrom.x * nScal / 100;
							pointFrom.y = pointFrom.y * nScal / 100;
							pointTo.x = pointTo.x * nScal / 100;
							pointTo.y = pointTo.y * nScal / 100;
						}
						else
						{
							nScal = 100;
						}
					}
					// Widths below one, including scaled widths that truncate to zero, are drawn
					// as one pixel.
					if (nStrokeWidth <= 1)
					{
						nStrokeWidth = 1;
					}
					
					// A new pen per segment lets the width follow each end point's pressure.
					Pen pen = new Pen(Color.FromArgb(255, (nColor)&0xff, (nColor&0xff00)>>8, (nColor & 0xff0000)>>16));
					pen.Width = nStrokeWidth;
					g2d.DrawLine(pen, pointFrom.x, pointFrom.y, pointTo.x , pointTo.y);
					pen.Dispose();
				}
				return true;
			}

			private int max(int x, int y)
			{
				return (x > y) ? x : y;
			}
		}

		/// <summary>
		/// Mutable reference type; StreamIn and DrawStroke copy its fields into their own instances
		/// rather than sharing them.
		/// </summary>
		private class POINT
		{
			public int x;
			public int y;
		}
	}
}
