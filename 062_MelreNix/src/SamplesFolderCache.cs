using System.Collections.Generic;
using Selratia.BusinessObject;
using MelreNix.MelveNex;

namespace MelreNix
{
    /// <summary>
    /// Keeps what was downloaded from the device's test series, so that a folder list or a
    /// series' samples are read again only when the device's content changed: the folder list per
    /// serial number and number of series, each series' SEND TEST SERIE reply, and each series'
    /// samples with the number of measured check zones they were built from.
    /// </summary>
    public class SamplesFolderCache
    {
        private readonly Dictionary<short, SendTestSerieRsp> testSerieResponses = new Dictionary<short, SendTestSerieRsp>();
        private readonly Dictionary<short, KeyValuePair<ushort, SampleBO>> sampleBos = new Dictionary<short, KeyValuePair<ushort, SampleBO>>();
        private FolderBO folderBo;
        private string folderSerialNumber;

        /// <summary>
        /// The cached folder list when it was read from the device with this serial number and
        /// holds one folder per test series; otherwise null.
        /// </summary>
        public FolderBO GetFolderBo(string serialNumber, short numberOfTestSeries)
        {
            if (folderBo != null && folderSerialNumber == serialNumber && folderBo.Folder.Count == numberOfTestSeries)
            {
                return folderBo;
            }

            return null;
        }

        public void SetFolderBo(FolderBO folder, string serialNumber)
        {
            folderBo = folder;
            folderSerialNumber = serialNumber;
        }

        public SendTestSerieRsp GetTestSerieResponse(short id)
        {
            return testSerieResponses.TryGetValue(id, out var response) ? response : null;
        }

        public void SetTestSerieResponse(short id, SendTestSerieRsp response)
        {
            testSerieResponses[id] = response;
        }

        /// <summary>
        /// The cached samples of a series when they were built from the same number of measured
        /// check zones; otherwise null.
        /// </summary>
        public SampleBO GetSampleBo(short id, ushort checkzonesCountMeasured)
        {
            if (sampleBos.TryGetValue(id, out var entry) && entry.Key == checkzonesCountMeasured)
            {
                return entry.Value;
            }

            return null;
        }

        /// <summary>
        /// Keeps a series' samples with the check zone count of the series' cached reply (the
        /// reply they were built from).
        /// </summary>
        public void SetSampleBo(short id, SampleBO sampleBo)
        {
            var count = testSerieResponses.TryGetValue(id, out var response) ? response.CheckzonesCountMeasured : (ushort)0;
            sampleBos[id] = new KeyValuePair<ushort, SampleBO>(count, sampleBo);
        }

        public void Clear()
        {
            testSerieResponses.Clear();
            sampleBos.Clear();
            folderBo = null;
            folderSerialNumber = null;
        }
    }
}
