using System;
using System.Diagnostics;
using System.IO;
using System.Xml.Serialization;
using Ionic.Utils.Zip;

namespace StepDriver
{
    public class XmlFile
    {
        /// <summary>
        /// Returns false instead of throwing on bad XML and leaves o unchanged. myReader is always
        /// closed, so the caller must not reuse it.
        /// </summary>
        public static bool Read(ref object o, StreamReader myReader)
        {
            try
            {
                XmlSerializer serializer = new XmlSerializer(o.GetType());
                o = serializer.Deserialize(myReader);
            }
            catch (Exception ex)
            {
                Debug.Print(ex.Message);
                return false;
            }
            finally
            {
                myReader.Close();
            }
            return true;
        }

        /// <summary>
        /// 从zip中读取xml
        /// </summary>
        /// <param name="o"></param>
        /// <param name="filePath"></param>
        /// <param name="fileName"></param>
        /// <returns></returns>
        public static bool ReadZips(ref object o, string filePath, string fileName)
        {
            try
            {
                // The named entry is read fully into memory; any failure, including a missing
                // entry, returns false, and the archive and reader are closed either way.
                using (ZipFile read = new ZipFile(filePath))
                {
                    Stream memoryStream = new MemoryStream();
                    XmlSerializer serializer = new XmlSerializer(o.GetType());
                    read.Extract(fileName, memoryStream);
                    // Extract leaves the stream at its end, so it is rewound before deserializing.
                    memoryStream.Seek(0, SeekOrigin.Begin);
                    using (StreamReader sr = new StreamReader(memoryStream))
                        o = serializer.Deserialize(sr);
                }
            }
            catch (Exception ex)
            {
                Debug.Print(ex.Message);
                return false;
            }
            return true;
        }

        public static bool ReadZip(ref object o, string filePath)
        {
            StreamReader myReader;
            try
            {
                // Tries the archive entry pGroup.xml first. If the file can't be opened as a zip
                // or lacks that entry, it is read as a plain XML file instead.
                using (ZipFile read = new ZipFile(filePath))
                {
                    Stream memoryStream = new MemoryStream();
                    read.Extract("pGroup.xml", memoryStream);
                    memoryStream.Seek(0, SeekOrigin.Begin);
                    myReader = new StreamReader(memoryStream);
                }
            }
            catch
            {
                myReader = new StreamReader(filePath);
            }
            try
            {
                XmlSerializer serializer = new XmlSerializer(o.GetType());
                o = serializer.Deserialize(myReader);
            }
            catch (Exception ex)
            {
                Debug.Print(ex.Message);
                return false;
            }
            finally
            {
                myReader.Close();
            }
            return true;
        }
        /// <summary>
        /// Read a file
        /// </summary>
        /// <param name="o">object that receives what is read</param>
        /// <param name="filePath">file path</param>
        /// <returns></returns>
        public static bool Read(ref object o, string filePath)
        {
            // A missing file returns false without throwing.
            if (!File.Exists(filePath)) return false;
            return Read(ref o, new StreamReader(filePath));
        }
        /// <summary>
        /// Write to a file
        /// </summary>
        /// <param name="o"></param>
        /// <param name="filePath"></param>
        /// <returns></returns>
        public static bool Write(object o, string filePath)
        {
            // Overwrites any existing file; serialization errors return false.
            StreamWriter myWriter = new StreamWriter(filePath); //将文档写入路径path
            try
            {
                XmlSerializer serializer = new XmlSerializer(o.GetType());
                serializer.Serialize(myWriter, o);
            }
            catch (Exception ex)
            {
                Debug.Print(ex.Message);
                return false;
            }
            finally
            {
                myWriter.Close();
            }
            return true;
        }
        /// <summary>
        /// 写入zip
        /// </summary>
        public static bool WriteZip(object o, string filePath, string filename)
        {
            Stream memoryStream = new MemoryStream();
            ZipFile writer = new ZipFile(filePath);
            try
            {
                XmlSerializer serializer = new XmlSerializer(o.GetType());
                serializer.Serialize(memoryStream, o);
                // The XML is held in memory until Save writes the archive with this entry added;
                // it is read from where the stream stands, so it is rewound first.
                memoryStream.Seek(0, SeekOrigin.Begin);
                writer.AddFileStream(filename, "", memoryStream);
                writer.Save();
            }
            catch (Exception ex)
            {
                Debug.Print(ex.Message);
                return false;
            }
            finally
            {
                writer.Dispose();
            }
            return true;
        }
    }
}
