/*
 * Loads the list of CA types from CA.config once and serves lookups on it through a lazily created
 * single instance. CAConfigManager builds the instance on first use, and its constructor reads the
 * file from the path that GetAssemblyPath derives from the application startup folder. If the file
 * is absent, the list stays null and both lookups return null.
 */
using System;
using Comm.Library.XML;
using System.Collections.Generic;

using System.IO;
using System.Windows.Forms;
using CA.Helper.Model;

namespace CA.Helper
{
    public class CAConfig
    {
        /// <summary>
        /// Once set, the instance is reused, so changes made to CA.config after the first call are
        /// not picked up.
        /// </summary>
        private static CAConfig caConfigInstance = null;

        private const String CAConfigFileName = "CA.config";

        private List<CATypeInfo> _CATypeList;
        public List<CATypeInfo> CATypeList
        {
            get { return _CATypeList; }
            set { _CATypeList = value; }
        }

        private CAConfig()
        {
            GetCAList();
        }

        public static CAConfig CAConfigManager()
        {
            if (caConfigInstance == null)
            {
                caConfigInstance = new CAConfig();
            }

            return caConfigInstance;
        }

        private void GetCAList()
        {
            String caConfigFile = GetCAConfigFile();

            if (File.Exists(caConfigFile))
                CATypeList = XmlSerializerHelper.DeserializerFromFile<List<CATypeInfo>>(caConfigFile, "caList");
        }

        /// <summary>
        /// 获取可执行文件的路径
        /// </summary>
        /// <returns></returns>
        public  String GetAssemblyPath()
        {
            String path = Application.StartupPath;
            int pIndex = path.IndexOf("utils");
            if(pIndex>0)
            {
                path = path.Substring(0, pIndex);
            }
            // A path that already ends in CA only gets a trailing separator, so both branches
            // return a folder path ending with a separator.
            if (path.EndsWith("CA"))
              return path + Path.DirectorySeparatorChar;
            else
              return Path.Combine(path, "CA" + Path.DirectorySeparatorChar);
        }


        /// <summary>
        /// 根据CA类型ID得到CA类型信息
        /// </summary>
        /// <param name="caId"></param>
        /// <returns></returns>
        public CATypeInfo GetCATypeByID(string caId)
        {
            if (CATypeList != null)
            {
                foreach (CATypeInfo typeInfo in CATypeList)
                {
                    // Returns the first match, so a duplicate Id later in the file is never found;
                    // the comparison is exact and case-sensitive.
                    if (typeInfo.Id == caId)
                        return typeInfo;
                }
            }
            return null;
        }


        /// <summary>
        /// 根据CA类型名称得到CA类型信息
        /// </summary>
        /// <param name="caName"></param>
        /// <returns></returns>
        public CATypeInfo GetCATypeByName(string caName)
        {
            if (CATypeList != null)
            {
                foreach (CATypeInfo typeInfo in CATypeList)
                {
                    if (typeInfo.Name == caName)
                        return typeInfo;
                }
            }
            return null;
        }

        public string GetCAConfigFile()
        {
            return Path.Combine(GetAssemblyPath(), CAConfigFileName);
        }
    }
}
