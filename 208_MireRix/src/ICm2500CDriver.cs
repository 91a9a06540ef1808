/*
 * Extends the ISpectroDriverV2 driver contract with reading and uploading lists of
 * Cm2X00Environment and with deleting all targets.
 */
using System.Collections.Generic;
using MireRix;
using Selratia.Spectrometer.Legacy.Abstractions;

namespace MireRix {
    interface ICm2500CDriver: ISpectroDriverV2 {
        IList<Cm2X00Environment> ReadEnvironments();
        void UploadEnvironments(IEnumerable<Cm2X00Environment> environments);
        bool DeleteAllTargets();
    }
}
