/*
 * Declares a pool of ISample objects fetched by Guid, filled singly, from a collection or from a
 * SampleDS, and emptied by Clear.
 */
using System;
using System.Collections.Generic;
using Selratia.Biz.Datasets;

namespace Selratia.Biz.Interfaces
{
  public interface IBOPool
  {
    void PutSample(ISample sample);
    ISample GetSample(Guid sampleOid);
    void PutSamples(ICollection<ISample> samples);
    void PutSamples(SampleDS sampleDs);
    void Clear();
    void PrepareSaveSamples(SampleDS sampleDs);
  }
}
