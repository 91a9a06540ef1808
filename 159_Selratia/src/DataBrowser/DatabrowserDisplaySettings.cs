/*
 * Keeps the saved grid layouts of the data browser in one shared instance and persists them in an
 * XML settings document. The document has a DataBrowserDisplaySettings root with Settings
 * children, each tagged with a display connection string. The matching child's text is the grid
 * list, serialized with XmlSerializer and compressed into a string. Every read and write of the
 * document goes through ISettingsFileAccessor's cache. If loading fails, the stored text for the
 * current connection is cleared, and the document is rebuilt from an empty skeleton when
 * persistence is not initialised.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Serialization;
using Selratia.BusinessLayer;
using Selratia.Domain.Abstractions.Factory;
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.WinForms.Services;
using Selratia.DataLayer;
using Selratia.Framework.Interfaces;
using Selratia.Services.Compressors;

namespace Selratia.DataBrowser
{
    public class DataBrowserDisplaySettings
    {
        /// <summary>
        /// Created on first access to Instance and then reused for the process.
        /// </summary>
        private static DataBrowserDisplaySettings instance;

        private List<DataBrowserGrid> dataBrowserGrids;

        private const string RootNode = "DataBrowserDisplaySettings";
        private const string ChildNode = "Settings";
        private const string ConnectionStringAttribute = "ConnectionString";

        private readonly IColibriLogger logger;
        /// <summary>
        /// The settings file is resolved once, when the instance is created, under the user
        /// configuration path.
        /// </summary>
        private readonly SettingsFileType fileType = new SettingsFileType(ColibriPaths.Instance.GetExistingFileName(ColibriPaths.Instance.UserConfigurationPath, "DataBrowserSettings.xml"));

        private DataBrowserDisplaySettings(IColibriLogger logger)
        {
            this.logger = logger;

            dataBrowserGrids = new List<DataBrowserGrid>();

            IsReset = false;
        }

        public static DataBrowserDisplaySettings Instance
        {
            get
            {
                return instance ??
                       (instance = new DataBrowserDisplaySettings(ServiceLocator.ObjectFactory.CreateLogger(typeof(DataBrowserDisplaySettings))));
            }
        }

        public bool IsReset { get; set; }

        public bool IsEmpty
        {
            get { return !dataBrowserGrids.Any(); }
        }

        /// <summary>
        /// The name lookups compare with Name.Equals, which is case-sensitive and ordinal.
        /// </summary>
        public bool ContainsDataBrowserGrid(string name)
        {
            return dataBrowserGrids.Any(dataBrowserGrid => dataBrowserGrid.Name.Equals(name));
        }

        public bool ContainsDataBrowserGrid(Selratia.Domain.Constants.FolderType folderType)
        {
            return dataBrowserGrids.Any(dataBrowserGrid => dataBrowserGrid.FolderType == (int)folderType);
        }

        public DataBrowserGrid GetDataBrowserGridByName(string name)
        {
            return dataBrowserGrids.FirstOrDefault(dataBrowserGrid => dataBrowserGrid.Name.Equals(name));
        }

        public DataBrowserGrid GetDataBrowserGridByFolderType(Selratia.Domain.Constants.FolderType folderType)
        {
            return dataBrowserGrids.FirstOrDefault(dataBrowserGrid => dataBrowserGrid.FolderType == (int)folderType);
        }

        public void DeleteDataBrowserGridByName(string name)
        {
            dataBrowserGrids.RemoveAll(dbg => dbg.Name.Equals(name));
        }

        public void DeleteDataBrowserGridByFolderType(Selratia.Domain.Constants.FolderType folderType)
        {
            dataBrowserGrids.RemoveAll(dbg => dbg.FolderType == (int)folderType);
        }

        public void AddDataBrowserGrid(DataBrowserGrid dataBrowserGrid)
        {
            // Replacing any grid with the same folder type first keeps at most one grid per folder
            // type through this method; grids with the same name but a different folder type are
            // kept.
            dataBrowserGrids.RemoveAll(grid => grid.FolderType == dataBrowserGrid.FolderType);
            dataBrowserGrids.Add(dataBrowserGrid);
        }

        /// <summary>
        /// Sorts every grid's columns, serializes and compresses the whole list, then stores it in
        /// the Settings child that matches the current display connection string, creating that
        /// child if it is missing.
        /// </summary>
        public void SaveToFile()
        {
            XmlSerializer serializer = new XmlSerializer(typeof(List<DataBrowserGrid>));

            foreach (DataBrowserGrid dataBrowserGrid in dataBrowserGrids)
            {
                dataBrowserGrid.SortColumnsByVisibleIndex();
            }

            string compressedDataBrowserGrids = StreamCompressor.Compress(stream => serializer.Serialize(stream, dataBrowserGrids));

            XDocument doc = Document;
            XElement rootElement = GetRootElement(doc);
            XElement childElement = GetChildElement(rootElement);

            // A new child is tagged with the connection string so that GetChildElement finds it on
            // later loads.
            if (childElement == null)
            {
                var newChildElement = new XElement(ChildNode, compressedDataBrowserGrids);
                newChildElement.SetAttributeValue(ConnectionStringAttribute, ConnectionString.Instance.GetDisplayConnectionString());
                rootElement.Add(newChildElement);
            }
            else
            {
                childElement.Value = compressedDataBrowserGrids;
            }

            logger.Info("Saved settings to " + fileType);
            // The document is saved into memory and handed to the cache; the data goes to the
            // settings file only through ISettingsFileAccessor.
            var memoryStream = new MemoryStream();
            doc.Save(memoryStream);
            ServiceLocator.ObjectFactory.Create<ISettingsFileAccessor>().SaveToCache(fileType, memoryStream);
        }

        /// <summary>
        /// Leaves dataBrowserGrids as the deserialized list only when the child element has text
        /// and deserialization succeeds. A missing child, empty text or any failure ends with an
        /// empty list, so the field is never left null.
        /// </summary>
        public void LoadFromFile()
        {
            XDocument doc = Document;
            XElement rootElement = GetRootElement(doc);
            XElement childElement = GetChildElement(rootElement);

            if (childElement != null)
            {
                try
                {
                    if (!string.IsNullOrEmpty(childElement.Value))
                    {
                        string compressedDataBrowserGrids = childElement.Value;

                        XmlSerializer serializer = new XmlSerializer(typeof(List<DataBrowserGrid>));

                        dataBrowserGrids = serializer.Deserialize(new StringReader(StreamCompressor.DeCompress(compressedDataBrowserGrids))) as List<DataBrowserGrid>;

                        // A payload that deserializes to something other than a list lands here as
                        // null; the throw sends it to the catch, which resets the stored settings.
                        if (dataBrowserGrids == null)
                            throw new Exception("Could not deserialize data browser grid.");

                        foreach (DataBrowserGrid dataBrowserGrid in dataBrowserGrids)
                        {
                            dataBrowserGrid.SortColumnsByVisibleIndex();
                        }

                        logger.Info("Loaded grids for current db connection");
                        return;
                    }

                    logger.Info("No grids to load for current db connection");

                }
                catch (Exception exception)
                {
                    logger.Warn("Exception while getting grids", exception);
                    // Clears the stored text for this connection so the same bad payload is not
                    // read again on the next load.
                    ResetDataBrowserDisplaySettingsFile();
                }
            }

            dataBrowserGrids = new List<DataBrowserGrid>();                       
        }

        /// <summary>
        /// When persistence is initialised, only the current connection's child is emptied, or
        /// created empty with its attribute. Otherwise the whole document is replaced by a fresh
        /// skeleton, which drops the stored settings of every connection.
        /// </summary>
        public void ResetDataBrowserDisplaySettingsFile()
        {
            XDocument doc = Document;
            XElement rootElement = GetRootElement(doc);
            
            if (SelratiaPersistenceManager.IsInitialized)
            {
                XElement childElement = GetChildElement(rootElement);

                if (childElement == null)
                {
                    var newChildElement = new XElement(ChildNode, string.Empty);
                    newChildElement.SetAttributeValue(ConnectionStringAttribute, ConnectionString.Instance.GetDisplayConnectionString());
                    rootElement.Add(newChildElement);
                }
                else
                {
                    childElement.Value = string.Empty;
                }
            }
            else
            {
                // The skeleton's Settings child has no connection string attribute, so it never
                // matches GetChildElement.
                doc = XDocument.Load(CreateDataBrowserDisplaySettingsXmlFile());
            }

            logger.Info("Data browser display settings were reset.");
            var memoryStream = new MemoryStream();
            doc.Save(memoryStream);
            ServiceLocator.ObjectFactory.Create<ISettingsFileAccessor>().SaveToCache(fileType, memoryStream);
        }

        /// <summary>
        /// Gets the XML document holding the grids.
        /// </summary>
        private XDocument Document
        {
            // If the cache cannot be read or parsed, a fresh skeleton is used instead, so callers
            // always get a document; the "Read settings file" message is logged in both cases.
            get
            {
                XDocument result;
                try
                {
                    result = XDocument.Load(ServiceLocator.ObjectFactory.Create<ISettingsFileAccessor>().ReadFromCache(fileType));
                }
                catch (Exception exception)
                {
                    logger.Warn("Failed to load XML document holding settings", exception);
                    result = XDocument.Load(CreateDataBrowserDisplaySettingsXmlFile());
                }

                logger.Info("Read settings file " + fileType);
                return result;
            }
        }

        private XElement GetRootElement(XDocument doc)
        {
            var elem = doc.Root;
            if (elem == null)
            {
                // The empty Settings child added here has no connection string attribute and is
                // never matched, so SaveToFile adds its own tagged child next to it.
                elem = new XElement(RootNode, new XElement(ChildNode, ""));
                doc.Add(elem);
            }
            return elem;
        }

        private XElement GetChildElement(XElement rootElement)
        {
            string displayConnectionString = ConnectionString.Instance.GetDisplayConnectionString();
            // Children with no ConnectionString attribute are excluded, and the attribute must
            // equal the current display connection string exactly.
            var possibleChildren = rootElement.Elements(ChildNode).Where(child =>
            {
                var attribute = child.Attribute(ConnectionStringAttribute);
                return attribute == null ? false : attribute.Value == displayConnectionString;
            }).ToArray();

            try
            {
                // Returns null when nothing matches; with more than one match the catch below
                // returns the first in document order.
                return possibleChildren.SingleOrDefault();
            }
            catch (System.InvalidOperationException exception) // several siblings in the root element may carry the same attribute value
            {
                logger.WarnFormat("Multiple children matching '{0}', problem '{1}'.", displayConnectionString, exception);
                return possibleChildren.First();
            }

        }

        /// <summary>
        /// Builds the minimal document in memory: an XML declaration marked standalone, the root
        /// element and one empty Settings child.
        /// </summary>
        private MemoryStream CreateDataBrowserDisplaySettingsXmlFile()
        {
            var memoryStream = new MemoryStream();

            // CloseOutput is false so the memory stream stays open for the caller after the writer
            // is done with it.
            var settings = new XmlWriterSettings { CloseOutput = false, Encoding = Encoding.UTF8, Indent = true};
            XmlWriter xmlWriter = XmlWriter.Create(memoryStream, settings);
            try
            {
                xmlWriter.WriteStartDocument(true);
                xmlWriter.WriteStartElement(RootNode);

                xmlWriter.WriteStartElement(ChildNode);
                xmlWriter.WriteEndElement();

                xmlWriter.WriteEndElement();
                xmlWriter.WriteEndDocument();
            }
            finally
            {
                xmlWriter.Flush();
                // The flush pushes buffered output into the stream, and resetting Position to 0
                // lets XDocument.Load read the document from its start.
                memoryStream.Position = 0;
                logger.InfoFormat("Databrowser display settings file created for '{0}'.", fileType);
            }
            
            return memoryStream;
        }
    }
}
