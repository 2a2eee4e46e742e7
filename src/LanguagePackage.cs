/*
 * Loads Chinese and English string pairs from LanguagePack.xml in the application's config folder
 * and passes them, flattened into one list, to Lang.Add. XmlSerializer picks its target type from
 * a list placeholder, and any failure leaves that placeholder in place, so Lang.Add then receives
 * an empty list.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;
using System.Xml.Serialization;

namespace StepDriver
{
    public class LanguagePackage
    {
        public string CH_String { get; set; }
        public string EN_String { get; set; }
        public LanguagePackage()
        {
        }

        public void ReadLanguagePackXML()
        {
            List<LanguagePackage> myObjectList = new List<LanguagePackage>();
            // Boxed as object so Read can replace it through ref; its runtime type decides what
            // XmlSerializer deserializes into.
            object myObject = myObjectList;
            Read(ref myObject, string.Format("{0}/config/{1}", Application.StartupPath, "LanguagePack.xml"));
            myObjectList = myObject as List<LanguagePackage>;
            List<String> zhEn = new List<string>();
            myObjectList?.ForEach(item =>
            {
                // Entries alternate, so index 2n is Chinese and 2n+1 English; two entries give
                // four strings.
                zhEn.Add(item.CH_String); zhEn.Add(item.EN_String);
            });
            Lang.Add(zhEn);
        }

        //反序列化
        private static bool Read(ref object o, string filePath)
        {
            if (!File.Exists(filePath))
            {
                return false;
            }
            return Read(ref o, new StreamReader(filePath));
        }
        private static bool Read(ref object o, StreamReader myReader)
        {
            try
            {
                XmlSerializer mySerializer = new XmlSerializer(o.GetType());
                o = mySerializer.Deserialize(myReader);
            }
            catch (Exception ex)
            {
                // The error is only printed to debug output; the caller gets false and keeps its
                // original object.
                Debug.Print(ex.Message);
                return false;
            }
            finally
            {
                // The reader is closed here whether deserialization succeeds or throws.
                myReader.Close();
            }
            return true;
        }
    }
}
