/*
 * Looks up translated strings from .resx files in a configured folder. GetString resolves the
 * namespace to a project and returns a value from the cached map for that project's name. On a
 * cache miss it reads the first matching resx file into a DataSet and copies its data rows into
 * the map. The folder is static state that must be set before any lookup succeeds. Until then, and
 * for unknown projects, keys or files, GetString returns null.
 */
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Xml;

namespace TranslationManager
{
    //Manage loading translator files and getting translated keys
    public class TranslatorFilesManager
    {
        public static string TranslatorFilesFolderSettingKey = "TranslatorFilesFolder";

        private static string _translatorFilesFolder = string.Empty;
        public static string TranslatorFilesFolder
        {
            get { return _translatorFilesFolder; }
            set { _translatorFilesFolder = value; }
        }

        /// <summary>
        /// Stays null until the first lookup of a project not yet in it. An entry whose value is
        /// null marks a project with no matching file.
        /// </summary>
        private static Dictionary<string, Dictionary<string, string>> mapProjectNameToKeyValueMap = null;

        public static string GetString(string key, string nameSpace)
        {
            if (_translatorFilesFolder != string.Empty &&
                _translatorFilesFolder != null &&
                Directory.Exists(TranslatorFilesFolder))
            {
                Project project = Project.GetResourceProjectByNamespace(nameSpace);

                if (project != null)
                {
                    // On a cache hit the answer comes only from the stored map, even when the key
                    // is missing, without rereading the file.
                    if (mapProjectNameToKeyValueMap != null && mapProjectNameToKeyValueMap.ContainsKey(project.Name))
                    {
                        Dictionary<string, string> mapKeyToValue = mapProjectNameToKeyValueMap[project.Name];
                        if (mapKeyToValue != null && mapKeyToValue.ContainsKey(key))
                        {
                            return mapKeyToValue[key];
                        }
                    }
                    else
                    {
                        // The project is recorded as null before searching. If no file matches,
                        // later calls for it take the cache-hit branch and return null without
                        // scanning the folder again.
                        mapProjectNameToKeyValueMap = new Dictionary<string, Dictionary<string, string>>();
                        mapProjectNameToKeyValueMap[project.Name] = null;

                        //search for file that matches start of filename
                        string fileNamePattern = string.Format("{0}.StringResources*.resx", project.Name);
                        // The pattern matches names such as "Core.StringResources.de.resx". When
                        // several files match, only paths[0] is read, and Directory.GetFiles does
                        // not guarantee its order.
                        string[] paths = Directory.GetFiles(_translatorFilesFolder, fileNamePattern);

                        if (paths.Length > 0)
                        {
                            DataSet ds = new DataSet();
                            XmlReaderSettings settings = new XmlReaderSettings();
                            // With DTD processing prohibited and no resolver set, the reader does
                            // not fetch external entities or documents.
                            settings.DtdProcessing = DtdProcessing.Prohibit;
                            settings.XmlResolver = null;
                            using (XmlReader reader = XmlReader.Create(paths[0], settings))
                            {
                                ds.ReadXml(reader);
                            }
                            mapProjectNameToKeyValueMap[project.Name] = new Dictionary<string, string>();
                            // Each resx data element becomes a row with name and value columns; a
                            // repeated name keeps the last value. A file without data elements has no
                            // data table, and an element without a value reads as null.
                            if (ds.Tables["data"] != null && ds.Tables["data"].Columns.Contains("value"))
                            {
                                foreach (DataRow row in ds.Tables["data"].Rows)
                                {
                                    mapProjectNameToKeyValueMap[project.Name][(string)row["name"]] = row["value"] as string;
                                }
                            }

                            // The key is checked in the map just built, so the first request for a
                            // project is answered from the same load.
                            Dictionary<string, string> mapKeyToValue = mapProjectNameToKeyValueMap[project.Name];
                            if (mapKeyToValue != null && mapKeyToValue.ContainsKey(key))
                            {
                                return mapKeyToValue[key];
                            }
                        }
                    }
                }
            }
            return null;
        }


    }
}
