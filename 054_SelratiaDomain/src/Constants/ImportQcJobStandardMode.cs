namespace Selratia.Domain.Constants;


/// <summary>
/// Specifies the mode for importing JOB standards.
/// <para>In the context of J.A.M. batch file imports, "standard" refers to one of the following:</para>
/// <list type="bullet">
///     <item>
///         <description>
///             One set of CIE data for each spectral condition of a valid physical standard or catalog reference for the same job.
///         </description>
///     </item>
///     <item>
///         <description>
///             A catalog reference for the same job.
///         </description>
///     </item>
///     <item>
///         <description>
///             One set of catalog references and/or physical standards.
///         </description>
///     </item>
/// </list>
/// </summary>
public enum ImportQcJobStandardMode
{
    /// <summary>
    /// TakeStdFromDb is the default value 0, so a standard is taken from the database unless
    /// TakeStdFromSource is chosen explicitly.
    /// </summary>
    TakeStdFromDb,
    TakeStdFromSource,
}
