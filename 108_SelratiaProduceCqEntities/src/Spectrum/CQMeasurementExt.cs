namespace Selratia.Produce.Cq.Entities.Spectrum;

/// <summary>
/// Appearance values kept apart from the measurement; every value is optional and null means not
/// measured.
/// </summary>
public class CQMeasurementExt
{
    public Guid Oid { get; set; }
    
    
    /// <summary>
    /// Blob value, but not mapped
    /// </summary>
    public double? Graininess { get; set; }
    
    /// <summary>
    /// Blob value, but not mapped
    /// </summary>
    public double? SparkleGrade15 { set; get; }
    
    /// <summary>
    /// Blob value, but not mapped
    /// </summary>
    public double? SparkleGrade45 { set; get; }
    
    /// <summary>
    /// Blob value, but not mapped
    /// </summary>
    public double? SparkleGrade75 { set; get; }
    
    /// <summary>
    /// Blob value, but not mapped
    /// </summary>
    public double? SparkleArea15 { set; get; }
    
    /// <summary>
    /// Blob value, but not mapped
    /// </summary>
    public double? SparkleArea45 { set; get; }
    
    /// <summary>
    /// Blob value, but not mapped
    /// </summary>
    public double? SparkleArea75 { set; get; }
    
    /// <summary>
    /// Blob value, but not mapped
    /// </summary>
    public double? SparkleInt15 { set; get; }
    
    /// <summary>
    /// Blob value, but not mapped
    /// </summary>
    public double? SparkleInt45 { set; get; }
    
    /// <summary>
    /// Blob value, but not mapped
    /// </summary>
    public double? SparkleInt75 { set; get; }
    
    /// <summary>
    /// Blob value, but not mapped
    /// </summary>
    public double? Gloss { set; get; }
    
    /// <summary>
    /// Blob value, but not mapped
    /// </summary>
    public double? BrillianceIndex { set; get; }
}
