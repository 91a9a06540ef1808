namespace Selratia.Domain.Interfaces.Persistence;

/// <summary>
/// Runs scripts.
/// </summary>
public interface ISqlScriptRunner
{
   /// <summary>
   /// Runs scripts with timeout and reports progress if something goes wrong.
   /// </summary>
   /// <param name="dbConnection">Database connection.</param>
   /// <param name="privileged">Is privilegive.</param>
   /// <param name="commands">Collection of commands/scripts.</param>
   /// <param name="timeOutFactor">Multiply default timeout value with timeOutFactor</param>
   /// <param name="progress">Reporter object to retrieve status.</param>
   /// <param name="ct">Cancellation token</param>
   /// <exception cref="ScriptExecutionFailureException"/>
   Task ExecuteScriptsAsync( IReadonlyColibriDbConnection dbConnection,
                             bool privileged,
                             IReadOnlyCollection<string> commands,
                             int? timeOutFactor,
                             IProgress<ProgressInformation>? progress,
                             CancellationToken ct = default );

   /// <summary>
   /// Executes a scalar query of type 'select count(*)'
   /// </summary>
   Task<int?> ExecuteScriptWithIntResultAsync( IReadonlyColibriDbConnection dbConnection,
                                               bool privileged,
                                               FormattableString command,
                                               int? timeOutFactor,
                                               CancellationToken ct = default );

   /// <summary>
   /// Executes a scalar query
   /// </summary>
   Task<TResult?> ExecuteScriptWithResultAsValueAsync<TResult>( IReadonlyColibriDbConnection dbConnection,
                                                                 bool privileged,
                                                                 FormattableString command,
                                                                 int? timeOutFactor,
                                                                 CancellationToken ct = default )
      where TResult : struct;

   /// <summary>
   /// Executes a scalar query
   /// </summary>
   Task<TResult?> ExecuteScriptWithResultAsTypeAsync<TResult>( IReadonlyColibriDbConnection dbConnection,
                                                               bool privileged,
                                                               FormattableString command,
                                                               int? timeOutFactor,
                                                               CancellationToken ct = default )
      where TResult : class;

}
