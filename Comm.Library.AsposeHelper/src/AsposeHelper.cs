/*
 * Builds and edits Word documents with Aspose.Words. It creates documents from a template or blank
 * and registers a fixed set of named paragraph styles, writes styled text and tables through a
 * DocumentBuilder, appends Word files or images, merges sections, adds a "page/total" footer,
 * saves to PDF and re-encodes images as JPEG. The style-name constants tie the methods together:
 * AddDefinedStyle registers them, and the other methods look them up by name in doc.Styles, so a
 * document not made by CreateDocument may lack them. Many methods report failure through a bool,
 * null, 0 or the Msg out parameter instead of throwing.
 */
using System;
using System.Collections.Generic;
using Aspose.Words;
using Aspose.Words.Tables;
using Aspose.Words.Reporting;
using System.IO;
using Aspose.Words.Drawing;
using System.Drawing;
using System.Drawing.Imaging;

namespace Comm.Library.AsposeHelper
{
    /// <summary>
    /// Aspose.Words操作类
    /// </summary>
    public static class AsposeHelper
    {
        /// <summary>
        /// 常量定义：成功
        /// </summary>
        public const string MSG_OK = "OK";

        /// <summary>
        /// 定义大纲样式（标题一）
        /// </summary>
        public const string STYLE_LEVEL1 = "StyleLevel1";

        /// <summary>
        /// 定义大纲样式（标题二）
        /// </summary>
        public const string STYLE_LEVEL2 = "StyleLevel2";

        /// <summary>
        /// 定义大纲样式（标题三）
        /// </summary>
        public const string STYLE_LEVEL3 = "StyleLevel3";

        /// <summary>
        /// 定义大纲样式（标题四）
        /// </summary>
        public const string STYLE_LEVEL4 = "StyleLevel4";

        /// <summary>
        /// 定义大纲样式（标题五）
        /// </summary>
        public const string STYLE_LEVEL5 = "StyleLevel5";

        /// <summary>
        /// 定义大纲样式（标题六）
        /// </summary>
        public const string STYLE_LEVEL6 = "StyleLevel6";

        /// <summary>
        /// 定义大纲样式（内容）
        /// </summary>
        public const string STYLE_CONTENT = "StyleContent";

        /// <summary>
        /// 表格标题样式
        /// </summary>
        public const string STYLE_TABLE_HEADER_LEFT = "StyletTitleLeft";

        /// <summary>
        /// 表格标题样式
        /// </summary>
        public const string STYLE_TABLE_HEADER_CENTER = "StyletTitleCenter";

        /// <summary>
        /// 表格标题样式
        /// </summary>
        public const string STYLE_TABLE_HEADER_RIGHT = "StyletTitleRight";

        /// <summary>
        /// 表格内容样式
        /// </summary>
        public const string STYLE_TABLE_CELL_LEFT = "styleCellTextLeft";

        /// <summary>
        /// 表格内容样式
        /// </summary>
        public const string STYLE_TABLE_CELL_CENTER = "styleCellTextCenter";

        /// <summary>
        /// 表格内容样式
        /// </summary>
        public const string STYLE_TABLE_CELL_RIGHT = "styleCellTextRight";

        /// <summary>
        /// 创建 指定模板路径的文档
        /// </summary>
        /// <param name="path">模板路径</param>
        /// <param name="Msg">操作信息</param>
        public static Document CreateDocument(string path, out string Msg)
        {
            // Loading the template is the step that can fail here, because AddDefinedStyle
            // swallows its own exceptions. On failure the caller gets null, and Msg holds the
            // exception text instead of MSG_OK.
            try
            {
                Document doc = new Document(path);
                // Registers the constant-named styles so later lookups such as
                // doc.Styles[STYLE_CONTENT] find them in this document.
                AddDefinedStyle(doc);
                Msg = MSG_OK;
                return doc;
            }
            catch (Exception ex)
            {
                // The message is the only report of what went wrong, so callers must test Msg
                // against MSG_OK or check for the null return.
                Msg = ex.Message;
            }
            return null;
        }

        /// <summary>
        /// 创建空白文档
        /// </summary>
        /// <param name="Msg">操作信息</param>
        public static Document CreateDocument(out string Msg)
        {
            // Same flow as the template overload, but it starts from an empty document, so
            // failures can only come from creating the blank document itself.
            try
            {
                // A new blank document already holds one section, so doc.Sections[0] and builder
                // cursors are usable right away.
                Document doc = new Document();
                AddDefinedStyle(doc);
                Msg = MSG_OK;
                return doc;
            }
            catch (Exception ex)
            {
                Msg = ex.Message;
            }
            return null;
        }

        /// <summary>
        /// 授权License
        /// </summary>
        public static bool AuthorizationLicense()
        {
            try
            {
                // The license is checked on a fresh License object, and a file is loaded only when
                // that object reports no license.
                License license = new License();

                //检验是否授权
                if (!license.IsLicensed)
                {
                    // Loads the license from a file named "Aspose.Words.lic". The method returns
                    // true on both paths and false only when SetLicense throws.
                    license.SetLicense("Aspose.Words.lic");
                    return true;
                }
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// 设置页码
        /// </summary>
        public static bool SetPage(Document doc, DocumentBuilder builder, int startNum)
        {
            try
            {
                // Only the first section gets the starting number and Arabic numbering. Sections
                // after it keep their own page setup.
                PageSetup pageSetup = doc.Sections[0].PageSetup;	//设置主文档页码
                pageSetup.PageStartingNumber = startNum;
                //设置页脚的文本和对齐方式，生成格式为"3/16"
                pageSetup.PageNumberStyle = NumberStyle.Arabic;
                // The builder's cursor moves into the primary footer of its current section and
                // stays there after this method returns. Callers must move it back, for example
                // with MoveToDocumentEnd, before writing body text.
                builder.MoveToHeaderFooter(HeaderFooterType.FooterPrimary);
                builder.ParagraphFormat.Alignment = ParagraphAlignment.Center;
                // PAGE, a literal "/" and NUMPAGES make up the footer text. For example, the third
                // page of a sixteen-page document shows "3/16" once the fields are evaluated.
                builder.InsertField("PAGE", "");
                builder.Write("/");
                builder.InsertField("NUMPAGES", "");
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// 增加固定的格式样式
        /// </summary>
        private static void AddDefinedStyle(Document doc)
        {
            try
            {
                // The six heading styles share the YaHei font, 12 pt spacing after and
                // keep-with-next, so a heading stays on the same page as the text below it. Font
                // sizes step down 20, 16, 16, 14, 12 and 11 pt. Each style's OutlineLevel matches
                // its number, and ReplaceDocumentStyle and RemoveDocumnetLevelTitle read that
                // level from paragraphs.
                Style levelOne = doc.Styles.Add(StyleType.Paragraph, STYLE_LEVEL1);    //文档大纲一样式
                levelOne.Font.Size = 20;
                levelOne.Font.Name = "Microsoft YaHei";
                levelOne.ParagraphFormat.SpaceAfter = 12;
                levelOne.ParagraphFormat.KeepWithNext = true;
                levelOne.ParagraphFormat.OutlineLevel = OutlineLevel.Level1;

                Style levelTwo = doc.Styles.Add(StyleType.Paragraph, STYLE_LEVEL2);    //文档大纲二样式
                levelTwo.Font.Size = 16;
                levelTwo.Font.Name = "Microsoft YaHei";
                levelTwo.ParagraphFormat.SpaceAfter = 12;
                levelTwo.ParagraphFormat.KeepWithNext = true;
                levelTwo.ParagraphFormat.OutlineLevel = OutlineLevel.Level2;

                Style levelThree = doc.Styles.Add(StyleType.Paragraph, STYLE_LEVEL3);    //文档大纲三样式
                levelThree.Font.Size = 16;
                levelThree.Font.Name = "Microsoft YaHei";
                levelThree.ParagraphFormat.SpaceAfter = 12;
                levelThree.ParagraphFormat.KeepWithNext = true;
                levelThree.ParagraphFormat.OutlineLevel = OutlineLevel.Level3;

                Style levelFour = doc.Styles.Add(StyleType.Paragraph, STYLE_LEVEL4);    //文档大纲四样式
                levelFour.Font.Size = 14;
                levelFour.Font.Name = "Microsoft YaHei";
                levelFour.ParagraphFormat.SpaceAfter = 12;
                levelFour.ParagraphFormat.KeepWithNext = true;
                levelFour.ParagraphFormat.OutlineLevel = OutlineLevel.Level4;

                Style levelFive = doc.Styles.Add(StyleType.Paragraph, STYLE_LEVEL5);    //文档大纲五样式
                levelFive.Font.Size = 12;
                levelFive.Font.Name = "Microsoft YaHei";
                levelFive.ParagraphFormat.SpaceAfter = 12;
                levelFive.ParagraphFormat.KeepWithNext = true;
                levelFive.ParagraphFormat.OutlineLevel = OutlineLevel.Level5;

                Style levelSix = doc.Styles.Add(StyleType.Paragraph, STYLE_LEVEL6);    //文档大纲六样式
                levelSix.Font.Size = 11;
                levelSix.Font.Name = "Microsoft YaHei";
                levelSix.ParagraphFormat.SpaceAfter = 12;
                levelSix.ParagraphFormat.KeepWithNext = true;
                levelSix.ParagraphFormat.OutlineLevel = OutlineLevel.Level6;

                // Body text gets outline level BodyText, so paragraphs in this style never match
                // the heading checks in ReplaceDocumentStyle or RemoveDocumnetLevelTitle.
                Style contentStype = doc.Styles.Add(StyleType.Paragraph, STYLE_CONTENT);//正文样式
                contentStype.Font.Size = 12;
                contentStype.Font.Name = "Microsoft YaHei";
                contentStype.ParagraphFormat.KeepWithNext = true;
                contentStype.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;

                // The three table-header styles differ only in alignment (center, left, right).
                // They are bold 11 pt, with the BodyText outline level so header cells are not
                // treated as document headings.
                Style headerStyle1 = doc.Styles.Add(StyleType.Paragraph, STYLE_TABLE_HEADER_CENTER); //表格头部样式
                headerStyle1.Font.Size = 11;
                headerStyle1.Font.Bold = true;
                headerStyle1.ParagraphFormat.Alignment = ParagraphAlignment.Center;
                headerStyle1.Font.Name = "Microsoft YaHei";
                headerStyle1.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;

                Style headerStyle2 = doc.Styles.Add(StyleType.Paragraph, STYLE_TABLE_HEADER_LEFT); //表格头部样式
                headerStyle2.Font.Size = 11;
                headerStyle2.Font.Bold = true;
                headerStyle2.ParagraphFormat.Alignment = ParagraphAlignment.Left;
                headerStyle2.Font.Name = "Microsoft YaHei";
                headerStyle2.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;

                Style headerStyle3 = doc.Styles.Add(StyleType.Paragraph, STYLE_TABLE_HEADER_RIGHT); //表格头部样式
                headerStyle3.Font.Size = 11;
                headerStyle3.Font.Bold = true;
                headerStyle3.ParagraphFormat.Alignment = ParagraphAlignment.Right;
                headerStyle3.Font.Name = "Microsoft YaHei";
                headerStyle3.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;

                // The cell-text styles mirror the header styles without bold. Their names are the
                // values UCellStyle.CellStyle usually carries into the table methods.
                Style cellTextStyle1 = doc.Styles.Add(StyleType.Paragraph, STYLE_TABLE_CELL_LEFT);     //表格内容样式
                cellTextStyle1.Font.Size = 11;
                cellTextStyle1.Font.Bold = false;
                cellTextStyle1.ParagraphFormat.Alignment = ParagraphAlignment.Left;
                cellTextStyle1.Font.Name = "Microsoft YaHei";
                cellTextStyle1.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;

                Style cellTextStyle2 = doc.Styles.Add(StyleType.Paragraph, STYLE_TABLE_CELL_CENTER);     //表格内容样式
                cellTextStyle2.Font.Size = 11;
                cellTextStyle2.Font.Bold = false;
                cellTextStyle2.ParagraphFormat.Alignment = ParagraphAlignment.Center;
                cellTextStyle2.Font.Name = "Microsoft YaHei";
                cellTextStyle2.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;

                // The empty catch below means that once any Add call throws, every style after it
                // in this sequence is not created for this document.
                Style cellTextStyle3 = doc.Styles.Add(StyleType.Paragraph, STYLE_TABLE_CELL_RIGHT);     //表格内容样式
                cellTextStyle3.Font.Size = 11;
                cellTextStyle3.ParagraphFormat.Alignment = ParagraphAlignment.Right;
                cellTextStyle3.Font.Name = "Microsoft YaHei";
                cellTextStyle3.ParagraphFormat.OutlineLevel = OutlineLevel.BodyText;
            }
            catch
            {
            }
        }

        /// <summary>
        /// 替换所有文档大纲样式，
        /// 保证按IXBRL 规范生成文档
        /// </summary>
        public static void ReplaceDocumentStyle(Document doc)
        {
            // Passing true to GetChildNodes collects paragraphs at every depth, including those
            // inside tables and headers/footers. Each paragraph whose outline level is one of the
            // six heading levels is restyled to the matching StyleLevelN, so headings taken from
            // appended documents share one look. Body text and levels 7 to 9 keep their current
            // style.
            NodeCollection paragraphs = doc.GetChildNodes(NodeType.Paragraph, true);
            foreach (Paragraph para in paragraphs)
            {
                if (para.ParagraphFormat.OutlineLevel == OutlineLevel.Level1)
                {
                    // The outline level is read before the style is assigned. Because the new
                    // style carries the same level, the mapping stays stable if the method is run
                    // again.
                    para.ParagraphFormat.Style = doc.Styles[STYLE_LEVEL1];
                }
                else if (para.ParagraphFormat.OutlineLevel == OutlineLevel.Level2)
                {
                    para.ParagraphFormat.Style = doc.Styles[STYLE_LEVEL2];
                }
                else if (para.ParagraphFormat.OutlineLevel == OutlineLevel.Level3)
                {
                    para.ParagraphFormat.Style = doc.Styles[STYLE_LEVEL3];
                }
                else if (para.ParagraphFormat.OutlineLevel == OutlineLevel.Level4)
                {
                    para.ParagraphFormat.Style = doc.Styles[STYLE_LEVEL4];
                }
                else if (para.ParagraphFormat.OutlineLevel == OutlineLevel.Level5)
                {
                    para.ParagraphFormat.Style = doc.Styles[STYLE_LEVEL5];
                }
                else if (para.ParagraphFormat.OutlineLevel == OutlineLevel.Level6)
                {
                    para.ParagraphFormat.Style = doc.Styles[STYLE_LEVEL6];
                }
            }
        }

        /// <summary>
        /// 删除文档行级别标题
        /// </summary>
        /// <param name="doc">文档</param>
        /// <param name="level">级别</param>
        public static void RemoveDocumnetLevelTitle(Document doc, int level)
        {
            // The loop walks a ToArray snapshot because paragraphs are removed from the document
            // during the loop. Removing them from the collection while enumerating it directly
            // would disturb the iteration.
            NodeCollection paragraphs = doc.GetChildNodes(NodeType.Paragraph, true);
            foreach (Paragraph para in paragraphs.ToArray())
            {
                // level == -1 removes every heading paragraph from level 1 to level 6, whatever
                // its number.
                if (level == -1)
                {
                    if (para.ParagraphFormat.OutlineLevel == OutlineLevel.Level1)
                    {
                        paragraphs.Remove(para);
                    }
                    else if (para.ParagraphFormat.OutlineLevel == OutlineLevel.Level2)
                    {
                        paragraphs.Remove(para);
                    }
                    else if (para.ParagraphFormat.OutlineLevel == OutlineLevel.Level3)
                    {
                        paragraphs.Remove(para);
                    }
                    else if (para.ParagraphFormat.OutlineLevel == OutlineLevel.Level4)
                    {
                        paragraphs.Remove(para);
                    }
                    else if (para.ParagraphFormat.OutlineLevel == OutlineLevel.Level5)
                    {
                        paragraphs.Remove(para);
                    }
                    else if (para.ParagraphFormat.OutlineLevel == OutlineLevel.Level6)
                    {
                        paragraphs.Remove(para);
                    }
                }
                else
                {
                    // Casting the enum gives 0 for Level1 up to 5 for Level6: level names one of
                    // these six heading levels, and only its headings are removed.
                    if (((int)para.ParagraphFormat.OutlineLevel == 0
                        || (int)para.ParagraphFormat.OutlineLevel == 1
                        || (int)para.ParagraphFormat.OutlineLevel == 2
                        || (int)para.ParagraphFormat.OutlineLevel == 3
                        || (int)para.ParagraphFormat.OutlineLevel == 4
                        || (int)para.ParagraphFormat.OutlineLevel == 5)
                        && (int)para.ParagraphFormat.OutlineLevel == level)
                    {
                        // Only paragraphs whose cast level equals the argument are removed. For
                        // example, level = 2 removes Level3 headings only, and any value other
                        // than -1 to 5 removes nothing.
                        paragraphs.Remove(para);
                    }
                }
            }
        }

        /// <summary>
        /// 合并文档中的节
        /// </summary>
        public static bool CombinedSection(Document doc)
        {
            // Sections are merged from the last one backwards, so the indices not yet visited stay
            // valid after each removal. With 3 sections, i = 2 moves section 2 into section 1 and
            // removes it. Then i = 1 moves section 1, which now holds both, into section 0. The
            // result is one section, and its page setup and headers/footers apply to all of the
            // content.
            try
            {
                //合并主文档节
                for (int i = doc.Sections.Count - 1; i >= 1; i--)
                {
                    // AppendContent copies the body of section i to the end of section i-1. The
                    // following Remove then drops the original so the content is not duplicated.
                    doc.Sections[i - 1].AppendContent(doc.Sections[i]);
                    doc.Sections.Remove(doc.Sections[i]);
                }
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// 在文档中插入文字
        /// </summary>
        public static void InsertTextToDoc(Document doc, DocumentBuilder builder, string styleName, string text)
        {
            // Setting the style before Writeln gives the paragraph that Writeln ends this style.
            // The builder keeps the style for later paragraphs until something sets another one.
            builder.ParagraphFormat.Style = doc.Styles[styleName];
            builder.Writeln(text);
        }

        /// <summary>
        /// 根据表格列表插入指定格式的表
        /// </summary>
        /// <param name="doc">文档</param>
        /// <param name="builder">插入位置光标</param>
        /// <param name="headerStyleList">表头样式，集合顺序与表格列相同</param>
        /// <param name="headerList">表头名称，集合顺序与表格列标题相同</param>
        /// <param name="cellStyleList">内容样式，集合顺序与表格内容相同</param>
        /// <param name="rowList">插入的表格列表</param>
        public static void InsertTableToDoc(Document doc, DocumentBuilder builder, List<UCellStyle> headerStyleList, List<UCellStyle> cellStyleList, List<string> headerList, List<List<string>> rowList)
        {
            //Insert Table In the Document
            Table table = builder.StartTable();

            //Insert Table Header
            if (headerList != null)
            {
                // Each column's header style is chosen as follows. A null or empty list gives the
                // left header style with equal widths, taken from the full page width (margins
                // included) divided by the column count. For example, 4 headers on a 600 pt page
                // give 150 pt each. A single entry is used for every column. Otherwise entry i is
                // used, so the list needs at least headerList.Count entries.
                for (int i = 0; i < headerList.Count; i++)
                {
                    UCellStyle uCellStyle = new UCellStyle();
                    if (headerStyleList == null)
                    {
                        uCellStyle.CellStyle = STYLE_TABLE_HEADER_LEFT;
                        uCellStyle.CellWidth = builder.CurrentSection.PageSetup.PageWidth / headerList.Count;
                    }
                    else if (headerStyleList.Count == 0)
                    {
                        uCellStyle.CellWidth = builder.CurrentSection.PageSetup.PageWidth / headerList.Count;
                        uCellStyle.CellStyle = STYLE_TABLE_HEADER_LEFT;
                    }
                    else if (headerStyleList.Count == 1)
                    {
                        // With a one-entry list, every header cell gets the same width and style
                        // from that one object.
                        uCellStyle = headerStyleList[0];
                    }
                    else
                    {
                        uCellStyle = headerStyleList[i];
                    }

                    builder.InsertCell();
                    // Fixed column widths make the table keep the CellFormat.Width values set for
                    // each cell instead of sizing columns to their content.
                    table.AutoFit(AutoFitBehavior.FixedColumnWidths);
                    builder.CellFormat.Width = uCellStyle.CellWidth;
                    builder.CellFormat.VerticalAlignment = CellVerticalAlignment.Center;
                    builder.Write(headerList[i]);//add header columns to table
                    // The style is set after Write, but it still applies to the paragraph the
                    // cursor is in, which is this cell's paragraph. It also carries over to later
                    // cells until it is replaced.
                    builder.ParagraphFormat.Style = doc.Styles[uCellStyle.CellStyle];
                }
                //end row and initial for new row add.
                builder.EndRow();
            }

            //Insert Content
            foreach (List<string> rowTemp in rowList)
            {
                // Unlike the header, body cells have no default style. cellStyleList is indexed by
                // column, so it needs at least as many entries as the longest row, and rowList
                // must not be null.
                for (int i = 0; i < rowTemp.Count; i++)
                {
                    builder.InsertCell();
                    builder.CellFormat.Width = cellStyleList[i].CellWidth;
                    builder.CellFormat.VerticalAlignment = CellVerticalAlignment.Center;
                    // A null cell value is replaced with "" in the caller's own list before it is
                    // written, so the list is modified in place.
                    rowTemp[i] = (rowTemp[i] == null ? "" : rowTemp[i]);
                    builder.Write(rowTemp[i]);//add cell data to row
                    builder.ParagraphFormat.Style = doc.Styles[cellStyleList[i].CellStyle];
                }
                //end row and initial for new row add.
                builder.EndRow();
            }
            //close table
            builder.EndTable();
        }

        /// <summary>
        /// 根据表格列表插入指定格式的表
        /// </summary>
        /// <param name="doc">文档</param> 
        /// <param name="builder">光标</param> 
        /// <param name="headerStyle">头样式</param>
        /// <param name="cellStyle">内容样式</param>
        /// <param name="tableContent">表内容，键为表头，值为内容</param>
        public static void InsertTableToDoc(Document doc, DocumentBuilder builder, UCellStyle headerStyle, UCellStyle cellStyle, Dictionary<string, string> tableContent)
        {
            //Insert Table In the Document
            Table table = builder.StartTable();

            //Insert Content
            int isAotuFit = 0;
            // Each dictionary entry becomes one two-cell row, with the key in a header-styled cell
            // and the value in a content-styled cell. Rows follow the dictionary's enumeration
            // order.
            foreach (KeyValuePair<string, string> kv in tableContent)
            {
                //insert header Cell
                builder.InsertCell();

                //autofit first
                if (isAotuFit == 0)
                {
                    // Fixed widths are switched on once, at the first cell. The counter only
                    // guards that single call.
                    table.AutoFit(AutoFitBehavior.FixedColumnWidths);
                    isAotuFit++;
                }
                // Every key cell uses headerStyle's width and every value cell uses cellStyle's
                // width, so the table has two uniform columns.
                builder.CellFormat.Width = headerStyle.CellWidth;
                builder.CellFormat.VerticalAlignment = CellVerticalAlignment.Center;
                builder.Write(kv.Key);//add cell data to row
                builder.ParagraphFormat.Style = doc.Styles[headerStyle.CellStyle];

                builder.InsertCell();
                builder.CellFormat.Width = cellStyle.CellWidth;
                builder.CellFormat.VerticalAlignment = CellVerticalAlignment.Center;
                builder.Write(kv.Value);//add cell data to row
                builder.ParagraphFormat.Style = doc.Styles[cellStyle.CellStyle];

                //end row and initial for new row add.
                Console.WriteLine(kv.Key + kv.Value);
                // EndRow closes the key/value pair, and the next InsertCell starts a new row.
                builder.EndRow();
            }
            //close table
            builder.EndTable();
        }

        /// <summary>
        /// 带附表的表内容
        /// </summary>
        /// <param name="doc">文档</param> 
        /// <param name="builder">封装</param> 
        /// <param name="headerStyleList">头样式集合</param>
        /// <param name="cellStyleList">单元格样式</param>
        /// <param name="headerList">头集合</param>
        public static void InsertTableToDoc(Document doc, DocumentBuilder builder, List<UCellStyle> headerStyleList, List<UCellStyle> cellStyleList, UCellStyle detailHeaderStyle, UCellStyle detailCellStyle, List<string> headerList, List<TableWithDetailData> tableData)
        {
            //Insert Table In the Document
            Table table = builder.StartTable();

            //Insert Table Header
            if (headerList != null)
            {
                // Header cells are chosen and written exactly as in the list-based overload, using
                // the same default, single-entry and per-column rules for headerStyleList.
                for (int i = 0; i < headerList.Count; i++)
                {
                    UCellStyle uCellStyle = new UCellStyle();
                    if (headerStyleList == null)
                    {
                        uCellStyle.CellStyle = STYLE_TABLE_HEADER_LEFT;
                        uCellStyle.CellWidth = builder.CurrentSection.PageSetup.PageWidth / headerList.Count;
                    }
                    else if (headerStyleList.Count == 0)
                    {
                        uCellStyle.CellWidth = builder.CurrentSection.PageSetup.PageWidth / headerList.Count;
                        uCellStyle.CellStyle = STYLE_TABLE_HEADER_LEFT;
                    }
                    else if (headerStyleList.Count == 1)
                    {
                        uCellStyle = headerStyleList[0];
                    }
                    else
                    {
                        uCellStyle = headerStyleList[i];
                    }

                    builder.InsertCell();
                    table.AutoFit(AutoFitBehavior.FixedColumnWidths);
                    builder.CellFormat.Width = uCellStyle.CellWidth;
                    builder.CellFormat.VerticalAlignment = CellVerticalAlignment.Center;
                    builder.Write(headerList[i]);//add header columns to table
                    builder.ParagraphFormat.Style = doc.Styles[uCellStyle.CellStyle];
                }
                //end row and initial for new row add.
                builder.EndRow();
            }

            //Insert Content
            foreach (TableWithDetailData td in tableData)
            {
                // Each main row writes one cell per MainRowData entry, using cellStyleList[i] for
                // width and style. Null values are replaced with "" in td.MainRowData itself.
                for (int i = 0; i < td.MainRowData.Count; i++)
                {
                    builder.InsertCell();
                    // The merge setting persists in CellFormat, and the detail rows below leave it
                    // at Previous. Resetting it here stops main-row cells from merging into their
                    // left neighbors.
                    builder.CellFormat.HorizontalMerge = CellMerge.None;
                    builder.CellFormat.Width = cellStyleList[i].CellWidth;
                    builder.CellFormat.VerticalAlignment = CellVerticalAlignment.Center;
                    td.MainRowData[i] = (td.MainRowData[i] == null ? "" : td.MainRowData[i]);
                    builder.Write(td.MainRowData[i]);//add cell data to row
                    builder.ParagraphFormat.Style = doc.Styles[cellStyleList[i].CellStyle];
                }
                //end row and initial for new row add.
                builder.EndRow();
                //is have detail data
                if (td.ListDetails != null)
                {
                    // Each detail item adds one row under its main row. That row has a label cell
                    // with DetailText, then one merged cell that spans the rest of the row and
                    // lists the DetailData strings.
                    foreach (DetailDataModel item in td.ListDetails)
                    {
                        //if have detail Text
                        builder.InsertCell();
                        // The label cell does not set a width, so it takes whatever
                        // CellFormat.Width was left from the previous cell.
                        builder.CellFormat.HorizontalMerge = CellMerge.None;
                        builder.CellFormat.VerticalAlignment = CellVerticalAlignment.Center;
                        builder.Write(item.DetailText);//add cell data to row
                        builder.ParagraphFormat.Style = doc.Styles[detailHeaderStyle.CellStyle];

                        //merge detail Title
                        builder.InsertCell();
                        // CellMerge.First starts a horizontal merge, and the cells that follow
                        // with CellMerge.Previous join it.
                        builder.CellFormat.HorizontalMerge = CellMerge.First;
                        builder.CellFormat.VerticalAlignment = CellVerticalAlignment.Center;
                        //if have detail data
                        foreach (string s in item.DetailData)
                        {
                            builder.ParagraphFormat.Style = doc.Styles[detailCellStyle.CellStyle];
                            // Each entry is written as its own paragraph ending in ";". For
                            // example, ["A","B"] gives the two lines "A;" and "B;" in the merged
                            // cell.
                            builder.Writeln(s + ";");//add cell data to row
                        }
                        //merge cell
                        for (int i = 0; i < td.MainRowData.Count - 2; i++)
                        {
                            // MainRowData.Count - 2 trailing cells make the detail row as wide as
                            // its main row. With 5 main columns, the row has a label cell, the
                            // first merged cell and 3 Previous cells, so cells 2 to 5 become one.
                            // With fewer than 3 columns the loop does not run.
                            builder.InsertCell();
                            builder.CellFormat.HorizontalMerge = CellMerge.Previous;
                        }
                        builder.EndRow();
                    }
                }
            }
            //close table
            builder.EndTable();
        }

        /// <summary>
        /// 追加文档或图片
        /// </summary>
        /// <param name="sourceDoc">主文档</param>
        /// <param name="builder">主文档光标</param>
        /// <param name="AppendDocPathList">追加文档列表</param>
        /// <param name="IsHavetitle">是否需要标题，标题取附件名</param>
        /// <param name="titleStyle">所需标题样式</param>
        /// <param name="IsRemoveDocumnetLevelTitle">是否需要移除追加文档的自带级别标题</param>
        /// <param name="level">需要移除的级别，如果不移除，请置IsRemoveDocumnetLevelTitle=false</param>
        public static void AppendDocOrPicture(Document sourceDoc, DocumentBuilder builder, Dictionary<string, List<string>> AppendDocPathList, bool IsHavetitle, string titleStyle, bool IsRemoveDocumnetLevelTitle, int level)
        {
            //按序追加文档
            foreach (KeyValuePair<string, List<string>> item in AppendDocPathList)
            {
                // Each dictionary entry begins at the document end with an empty content paragraph
                // and a page break, so every attachment group starts on a new page.
                builder.MoveToDocumentEnd();
                builder.ParagraphFormat.Style = sourceDoc.Styles[STYLE_CONTENT];
                builder.Writeln();
                builder.InsertBreak(BreakType.PageBreak);
                //是否需要标题
                if (IsHavetitle)
                {
                    // No title is written for an empty key. An empty titleStyle keeps the content
                    // style set just above.
                    if (item.Key != "")
                    {
                        if (titleStyle != "")
                        {
                            builder.ParagraphFormat.Style = sourceDoc.Styles[titleStyle];
                        }
                        // The title is the key up to its last "-", so "Report-2" gives "Report". A
                        // non-empty key without "-" makes LastIndexOf return -1, and Substring
                        // then throws.
                        builder.Writeln(item.Key.Substring(0, item.Key.LastIndexOf("-")));
                    }
                }
                builder.ParagraphFormat.Style = sourceDoc.Styles[STYLE_CONTENT];
                foreach (string path in item.Value)
                {
                    // Because ".docx" contains ".doc", the second test alone matches both. Any
                    // path with ".doc" anywhere in it is loaded as a Word document, and every
                    // other path is treated as an image file.
                    if (path.Contains(".docx") || path.Contains(".doc"))
                    {
                        Document doc = new Document(path);
                        //是否移除文档自带级别标题
                        if (IsRemoveDocumnetLevelTitle)
                        {
                            // Headings are removed from the loaded copy only, using the same level
                            // rule as RemoveDocumnetLevelTitle. The file on disk is not changed.
                            RemoveDocumnetLevelTitle(doc, level);
                        }

                        // A separate builder is needed because RemoveEmptySpace edits the loaded
                        // document, not the main one.
                        DocumentBuilder tempBuilder = new DocumentBuilder(doc);
                        RemoveEmptySpace(doc, tempBuilder);
                        // UseDestinationStyles makes styles with matching names, such as the
                        // StyleLevelN set, take the main document's definitions. The content goes
                        // in at the main builder's cursor.
                        builder.InsertDocument(doc, ImportFormatMode.UseDestinationStyles);
                    }
                    else
                    {
                        // Image.FromFile keeps the file open until the image is disposed, which is
                        // why both branches below end with a Dispose.
                        System.Drawing.Image image = System.Drawing.Image.FromFile(path);
                        // Images are fitted onto a 540 by 800 canvas before insertion. ZoomPicture
                        // disposes the loaded image, and a null result means the image is skipped
                        // (its file is then released here).
                        System.Drawing.Image picture = ZoomPicture(image, 540, 800);
                        if (picture != null)
                        {
                            builder.InsertImage(picture);
                            picture.Dispose();
                        }
                        else
                        {
                            image.Dispose();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 去除页面拼接后的第一页空白行
        /// </summary>
        private static void RemoveEmptySpace(Document doc, DocumentBuilder builder)
        {
            // The first shape in the document is cloned and the original is removed. A bookmarked
            // empty paragraph and a second empty paragraph are written where the shape was, and
            // the clone is then inserted at the bookmark.
            NodeCollection collect = doc.GetChildNodes(NodeType.Shape, true);
            if (collect.Count > 0)
            {
                Node deleteNode = collect[0].Clone(true);
                builder.MoveTo(collect[0]);
                builder.StartBookmark("Mybookmark");
                builder.Writeln();
                builder.EndBookmark("Mybookmark");
                builder.Writeln();
                collect.Remove(collect[0]);
                builder.MoveToBookmark("Mybookmark");
                // The cursor is at the "Mybookmark" position, so the cloned shape goes back into
                // the paragraph that the bookmark marks.
                builder.InsertNode(deleteNode);
            }

            foreach (Shape s in collect)
            {
                // Only image shapes taller than 600 points are changed, and only their Height is
                // set here, down to exactly 600.
                if (s.IsImage)
                {
                    if (s.Height > 600)
                    {
                        s.Height = 600;
                    }
                }
            }
        }

        /// <summary>
        /// 图片缩放
        /// </summary>
        public static System.Drawing.Image ZoomPicture(System.Drawing.Image SourceImage, int TargetWidth, int TargetHeight)
        {
            // The source image is fitted into a TargetWidth by TargetHeight canvas, centered on
            // white. It is only shrunk, never enlarged, and integer math truncates fractions.
            try
            {
                int scaledWidth, scaledHeight;
                Bitmap Target = new Bitmap(TargetWidth, TargetHeight);
                Graphics g = Graphics.FromImage(Target);
                g.Clear(System.Drawing.Color.White);
                // Case 1: only the width is too big. For example, 1080x600 into 540x800 gives 540
                // wide and 540*600/1080 = 300 high.
                if (SourceImage.Width > TargetWidth && SourceImage.Height <= TargetHeight)
                {
                    scaledWidth = TargetWidth;
                    scaledHeight = scaledWidth * SourceImage.Height / SourceImage.Width;
                }
                else if (SourceImage.Width <= TargetWidth && SourceImage.Height > TargetHeight)
                {
                    scaledHeight = TargetHeight;
                    scaledWidth = scaledHeight * SourceImage.Width / SourceImage.Height;
                }
                else if (SourceImage.Width <= TargetWidth && SourceImage.Height <= TargetHeight)
                {
                    scaledHeight = SourceImage.Height;
                    scaledWidth = SourceImage.Width;
                }
                else
                {
                    // Case 4: both sides are too big. The width is fitted first, and the height is
                    // used if that result is still too tall. For example, 1000x4000 first gives
                    // 540x2160, then 200x800 at x offset 170.
                    scaledWidth = TargetWidth;
                    scaledHeight = scaledWidth * SourceImage.Height / SourceImage.Width;
                    if (scaledHeight > TargetHeight)
                    {
                        scaledHeight = TargetHeight;
                        scaledWidth = scaledHeight * SourceImage.Width / SourceImage.Height;
                    }
                }
                // The offsets center the image. For the 540x300 result from 1080x600, the image is
                // drawn at (0, 250) on the 540x800 canvas.
                g.DrawImage(SourceImage, (TargetWidth - scaledWidth) / 2, (TargetHeight - scaledHeight) / 2, scaledWidth, scaledHeight);
                g.Dispose();
                // The source is disposed only on success. After an exception the method returns
                // null and the caller still owns the source, as AppendDocOrPicture does by
                // disposing it.
                SourceImage.Dispose();
                // The caller owns the returned bitmap and must dispose it.
                return Target;
            }
            catch (Exception)
            {

            }
            return null;
        }

        /// <summary>
        /// 追加html文档并转换为PDF文件
        /// </summary>
        public static bool AppendHtmlDocAndConvertPDF(List<string> pathList, string savePath)
        {
            try
            {
                //Step1: 创建页码文档，将附件追加到后面
                Document doc = new Document();
                //主文档的第一个节 Section[0] 设置页码样式为"1，2，3"，从1开始
                PageSetup pageSetup = doc.Sections[0].PageSetup;
                // The new document's first section is numbered from 1 in Arabic numerals. The
                // footer written next then reads page/total over the whole output.
                pageSetup.PageStartingNumber = 1;
                pageSetup.PageNumberStyle = NumberStyle.Arabic;
                DocumentBuilder builder = new DocumentBuilder(doc);
                //设置页脚的文本和对齐方式，生成格式为"3/16"
                builder.MoveToHeaderFooter(HeaderFooterType.FooterPrimary);
                builder.ParagraphFormat.Alignment = ParagraphAlignment.Center;
                builder.InsertField("PAGE", "");
                builder.Write("/");
                builder.InsertField("NUMPAGES", "");
                // Paths that do not exist are skipped silently. A path that exists but cannot be
                // loaded throws, so nothing is saved and the method returns false.
                foreach (string path in pathList)
                {
                    if (File.Exists(path))
                    {
                        builder.MoveToDocumentEnd();
                        Document tempDoc = new Document(path);
                        // Linking the inserted document's headers/footers to the previous section
                        // makes each appended part show the main "page/total" footer instead of
                        // its own.
                        tempDoc.FirstSection.HeadersFooters.LinkToPrevious(true);
                        builder.InsertDocument(tempDoc, ImportFormatMode.UseDestinationStyles);
                    }
                }
                // The whole combined document is written as PDF to savePath. The return value only
                // says whether every step completed.
                doc.Save(savePath, SaveFormat.Pdf);
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// 从文件路径追加指定的文档,返回追加文档的页数
        /// </summary>
        /// <param name="doc">主文档</param>
        /// <param name="filePath">追加文档</param>
        /// <returns>页数</returns>
        public static int AppendDocumentByPath(Document doc, string filePath)
        {
            try
            {
                Document ApppendDoc = new Document(filePath);
                // The page count comes from the appended document's own layout before it is
                // merged. A return of 0 also means the load or append failed.
                int returnValue = ApppendDoc.PageCount;
                // As in AppendHtmlDocAndConvertPDF, the appended sections reuse the main
                // document's headers/footers instead of their own.
                ApppendDoc.FirstSection.HeadersFooters.LinkToPrevious(true);
                // AppendDocument adds the sections at the end of doc, whatever any builder cursor
                // position is. Same-named styles take the destination's definitions.
                doc.AppendDocument(ApppendDoc, ImportFormatMode.UseDestinationStyles);
                return returnValue;
            }
            catch
            {
                return 0;
            }
        }

        /// <summary>  
        /// 对doc/docx文档中的图片进行压缩  
        /// </summary>  
        /// <param name="filePath">doc/docx文档路径</param>  
        /// <param name="outputPath">压缩后doc/docx文档输出路径</param>  
        /// <param name="scale">压缩比0-100</param>  
        public static bool CompressImageInDocument(string filePath, string outputPath, int scale)
        {
            try
            {
                Document sourceDocument = new Document(filePath);
                NodeCollection nodes = sourceDocument.GetChildNodes(NodeType.Shape, true);
                // Each image shape is decoded from its stored bytes, re-encoded as JPEG at the
                // requested quality, and written back into the shape. Non-image shapes are left
                // alone.
                foreach (Shape shape in nodes)
                {
                    if (shape.IsImage)
                    {
                        using (MemoryStream ms = new MemoryStream(shape.ImageData.ImageBytes))
                        {
                            using (System.Drawing.Image img = System.Drawing.Image.FromStream(ms))
                            {
                                using (Bitmap bm = new Bitmap(img.Width, img.Height))
                                {
                                    using (Graphics g = Graphics.FromImage(bm))
                                    {
                                        g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
                                        g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.Low;
                                        g.PixelOffsetMode = System.Drawing.Drawing2D.PixelOffsetMode.HighSpeed;
                                        g.DrawImage(img, new System.Drawing.Rectangle(0, 0, img.Width, img.Height));
                                        using (MemoryStream msout = new MemoryStream())
                                        {
                                            EncoderParameters eps = new EncoderParameters();
                                            long[] qy = new long[1];
                                            // scale is passed as the JPEG quality value. Lower
                                            // numbers give smaller files with more loss, and 100
                                            // gives the least loss.
                                            qy[0] = scale;
                                            EncoderParameter ep = new EncoderParameter(System.Drawing.Imaging.Encoder.Quality, qy);
                                            eps.Param[0] = ep;
                                            try
                                            {
                                                ImageCodecInfo[] arrayICI = ImageCodecInfo.GetImageEncoders();
                                                ImageCodecInfo jpegICIinfo = null;
                                                for (int x = 0; x < arrayICI.Length; x++)
                                                {
                                                    // The JPEG codec is found by its format description,
                                                    // and the loop stops at the first match.
                                                    if (arrayICI[x].FormatDescription.Equals("JPEG"))
                                                    {
                                                        jpegICIinfo = arrayICI[x];
                                                        break;
                                                    }
                                                }
                                                // A failure on one image is ignored, and the loop
                                                // moves on to the next shape. Without a JPEG encoder
                                                // the image stays as it is.
                                                if (jpegICIinfo != null)
                                                {
                                                    // The decoded image, not the redrawn bitmap, is what
                                                    // gets encoded into the shape.
                                                    img.Save(msout, jpegICIinfo, eps);//img即为压缩后图像。  
                                                    // The stream is rewound so SetImage reads the JPEG
                                                    // data from its start.
                                                    msout.Position = 0;
                                                    shape.ImageData.SetImage(msout);
                                                }
                                            }
                                            catch
                                            {
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                // The document is saved to outputPath, and the input file stays unchanged. Any
                // failure in loading or saving returns false.
                sourceDocument.Save(outputPath);
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>  
        /// 对图片文件进行压缩  
        /// </summary>  
        /// <param name="filePath">图片文件输入路径</param>  
        /// <param name="outputPath">图片文件输出路径</param>  
        /// <param name="scale">压缩比0-100</param>  
        public static bool CompressImage(string filePath, string outputPath, int scale)
        {
            try
            {
                // Image.FromFile keeps the source file open until this using block ends, so
                // outputPath must differ from filePath. Otherwise the save fails and the method
                // returns false.
                using (System.Drawing.Image img = System.Drawing.Image.FromFile(filePath))
                {
                    // The source format is kept as the fallback output format for when no JPEG
                    // encoder is available.
                    System.Drawing.Imaging.ImageFormat format = img.RawFormat;
                    using (System.Drawing.Bitmap bm = new System.Drawing.Bitmap(img.Width, img.Height))
                    {
                        using (System.Drawing.Graphics g = System.Drawing.Graphics.FromImage(bm))
                        {
                            g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
                            g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.Low;
                            g.PixelOffsetMode = System.Drawing.Drawing2D.PixelOffsetMode.HighSpeed;
                            // The source is redrawn into a new bitmap of the same size, and that
                            // copy is what gets saved.
                            g.DrawImage(img, new System.Drawing.Rectangle(0, 0, img.Width, img.Height));
                            EncoderParameters ps = new EncoderParameters();
                            long[] qy = new long[1];
                            qy[0] = scale;
                            EncoderParameter ep = new EncoderParameter(System.Drawing.Imaging.Encoder.Quality, qy);
                            ps.Param[0] = ep;
                            try
                            {
                                ImageCodecInfo[] arrayICI = ImageCodecInfo.GetImageEncoders();
                                ImageCodecInfo jpegICIinfo = null;
                                for (int x = 0; x < arrayICI.Length; x++)
                                {
                                    if (arrayICI[x].FormatDescription.Equals("JPEG"))
                                    {
                                        jpegICIinfo = arrayICI[x];
                                        break;
                                    }
                                }
                                if (jpegICIinfo != null)
                                {
                                    // With a JPEG encoder, the output is JPEG at quality scale,
                                    // whatever extension outputPath has.
                                    bm.Save(outputPath, jpegICIinfo, ps);
                                }
                                else
                                {
                                    // Without a JPEG encoder, the copy is saved in the source's
                                    // own format and scale has no effect.
                                    bm.Save(outputPath, format);
                                }
                                return true;
                            }
                            catch
                            {
                                return false;
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
                return false;
            }

        }
    }
}
