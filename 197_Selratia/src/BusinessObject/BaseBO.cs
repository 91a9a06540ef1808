/*
 * Base for business objects backed by one typed DataSet, created either around a supplied DataSet
 * or around a fresh one built through the type's public parameterless constructor; Init runs once
 * the DataSet is stored. The DataSet can be written as XML to a file path, handed to a settings
 * cache, or returned as a string.
 */
using System;
using System.Data;
using System.IO;
using System.Text;
using Selratia.Domain.Abstractions.Factory;
using Selratia.Domain.Constants;
using Selratia.Domain.ExecutionContexts;
using Selratia.Domain.Interfaces.Services;

namespace Selratia.BusinessObject
{
    public abstract class BaseBO<DataSetType> where DataSetType : DataSet
    {
        /// <summary>
        /// The colorNet DataSet containing data from from the original object,
        /// e.g. tables etc.
        /// </summary>
        protected DataSetType dataSet;

        protected abstract void Init();

        protected BaseBO() : this((DataSetType) typeof(DataSetType).GetConstructor(Type.EmptyTypes)!.Invoke(null))
        {
        }

        protected BaseBO(DataSetType dataSet)
        {
            this.dataSet = dataSet;
            Init();
        }

        public DataSetType DataSet
        {
            get => dataSet;
            set => dataSet = value;
        }

        /// <summary>
        /// Saves the DataSet as XML to a file
        /// </summary>
        /// <param name="filePath"></param>
        public virtual void SaveToFile(string filePath)
        {
            DataSet.WriteXml(filePath);
        }

        public virtual void SaveToFile(SettingsFileType fileType)
        {
            // While the classic login close context is active nothing is written to the cache.
            if (ClassicLoginCloseContext.IsClassicLoginClose)
            {
                return;
            }

            var stream = new MemoryStream();
            DataSet.WriteXml(stream);
            ServiceLocator.ObjectFactory.Create<ISettingsFileAccessor>()
                .SaveToCache(fileType, stream);
        }


        public string ToXMLString()
        {
            var data = new MemoryStream();
            dataSet.WriteXml(data);
            // The stream bytes are decoded as UTF-8 to form the returned XML text.
            return Encoding.UTF8.GetString(data.ToArray());
        }
    }
}
