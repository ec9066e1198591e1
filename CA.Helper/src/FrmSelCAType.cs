/*
 * Resolves a CA type ID through CAConfig to its plugin description, then loads the plugin assembly
 * from the CA directory and instantiates its class as InterfaceCA. Unknown IDs and load failures
 * give null, or an empty name.
 */
using System;
using System.IO;
using System.Reflection;
using CA.Helper.Model;
using CA.Interface;
using Comm.Library;

namespace CA.Helper
{
    /// <summary>
    /// CA类型：按CA.config创建CA插件
    /// </summary>
    public class FrmSelCAType
    {
        /// <summary>
        /// 创建CA类型ID对应的插件(插件程序集在CA目录下)，ID未知或无法创建时返回null
        /// </summary>
        public static InterfaceCA GetCA(string caTypeId)
        {
            CATypeInfo typeInfo = GetCATypeInfo(caTypeId);
            if (typeInfo == null)
                return null;
            try
            {
                Assembly assembly = Assembly.LoadFrom(Path.Combine(CommFunctions.GetCALibPath(), typeInfo.AssemblyFile));
                // Also null, without a log entry, when the class is missing or doesn't implement
                // InterfaceCA.
                return assembly.CreateInstance(typeInfo.ClassName) as InterfaceCA;
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog("创建CA插件失败：" + typeInfo.AssemblyFile, ex);
                return null;
            }
        }

        /// <summary>
        /// CA类型名称，ID未知时返回空串
        /// </summary>
        public static string GetCATypeName(string caTypeId)
        {
            CATypeInfo typeInfo = GetCATypeInfo(caTypeId);
            return typeInfo == null ? "" : typeInfo.Name;
        }

        /// <summary>
        /// Returns whatever GetCATypeByID gives; the methods above treat null as an unknown ID.
        /// </summary>
        public static CATypeInfo GetCATypeInfo(string caTypeId)
        {
            return CAConfig.CAConfigManager().GetCATypeByID(caTypeId);
        }
    }
}
