/*
 * Runs a dispense on an external dispenser program by exchanging files in a shared directory,
 * where each data file counts as ready only once its matching empty signal file appears.
 * StartDispense turns the sample's solid recipe into parallel code and amount lists through the
 * ingredient mapping and shows the dispenser form. It then chains three BackgroundWorker stages:
 * wait until the previous command is gone, write the command file and wait for the busy flag, then
 * wait for a message or a result. Each stage replaces the shared dispenseWorker field, so a cancel
 * reaches whichever stage is running. The recipe fields must be set through DriverRecipe,
 * SetIngredients and DriverSettings, and the configuration must be loaded, before dispensing.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Resources;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Selratia.Biz.Datasets;
using Selratia.Dispenser.Driver;
using Selratia.Dispenser.Interfaces;
using Selratia.Domain.Constants;
using Selratia.Ui.Message.Windows;
using log4net;

namespace Selratia.Dispenser.Driver
{
  public class Driver : DriverBase, IDispenserDriver, IDisposable
  {
    private static readonly ILog Log = LogManager.GetLogger(typeof (Driver));
    /// <summary>
    /// Each name begins with "/" and is appended directly to FileDir, so the default directory
    /// gives "C:\\FormulaFiles\\UDCPDispenser/busy.flg"; each .dat or .flg file pairs with a .sig
    /// or flag whose presence alone carries the signal.
    /// </summary>
    private const string busyFileName = "/busy.flg";
    private const string cmdFileName = "/cmd.dat";
    private const string cmdSigFileName = "/cmd.sig";
    private const string msgFileName = "/msg.dat";
    private const string msgSigFileName = "/msg.sig";
    private const string replyFileName = "/reply.dat";
    private const string replySigFileName = "/reply.sig";
    private const string resultFileName = "/result.dat";
    private const string resultSigFileName = "/result.sig";
    private const string abortFileName = "/abort.dat";
    private const string abortSigFileName = "/abort.sig";
    /// <summary>
    /// Rebuilt whenever ConfigString is set; FileDir and CreateFormulaFile read its first
    /// Configuration row, so it must hold at least one row before any file path is built.
    /// </summary>
    private DispenserUDCPDriverDS configuration;
    private string configString;
    private TintingDS.CanDataRow canDataRow;
    private TintingDS.ProductionDataRow productionDataRow;
    private SampleDS sample;
    private ResultDS resultDs;
    private IngredientMapping ingredientMapping;
    /// <summary>
    /// These four texts are computed in StartDispense and written into the command file by
    /// CreateFormulaFile on a worker thread.
    /// </summary>
    private string colorName;
    private string productName;
    private string baseCode;
    private string canName;
    /// <summary>
    /// Holds whichever of the three chained stages is current; each completed handler replaces it,
    /// which is why CancelJob always cancels the live stage.
    /// </summary>
    private BackgroundWorker dispenseWorker;

    /// <summary>
    /// Explicit interface events that pass subscriptions through to the inherited events of the
    /// same names.
    /// </summary>
    event EventHandler<OnInitDoneEventArgs> IDispenserDriver.OnInitDone
    {
      add => OnInitDone += value;
      remove => OnInitDone -= value;
    }

    event EventHandler<OnMaintenanceDoneEventArgs> IDispenserDriver.OnMaintenanceDone
    {
      add => OnMaintenanceDone += value;
      remove => OnMaintenanceDone -= value;
    }

    event EventHandler<OnDispenseDoneEventArgs> IDispenserDriver.OnDispenseDone
    {
      add => OnDispenseDone += value;
      remove => OnDispenseDone -= value;
    }

    /// <summary>
    /// The configuration stays null until ConfigString is set or GetConfiguration is called.
    /// </summary>
    public Driver()
    {
      resManager = new ResourceManager("Selratia.Dispenser.Driver.TextRes", Assembly.GetExecutingAssembly());
      SUPPLIER_NAME = "Cyvavo";
      DISPENSER_MODEL = "UDCP-DispenserDriver dispenser";
      configuration = null;
    }

    /// <summary>
    /// Only stores references and always returns true; StartDispense and CreateFormulaFile later
    /// read all of them without further checks.
    /// </summary>
    public bool DriverRecipe(
      DispenserDS.DispenserRow recipeDispenserRow,
      TintingDS.CanDataRow recipeCanDataRow,
      ResultDS recipeResult,
      SampleDS recipeSample,
      IngredientMapping recipeIngredientMapping,
      TintingDS.ProductionDataRow recipeProductionDataRow)
    {
      dispenserRow = recipeDispenserRow;
      canDataRow = recipeCanDataRow;
      resultDs = recipeResult;
      sample = recipeSample;
      ingredientMapping = recipeIngredientMapping;
      productionDataRow = recipeProductionDataRow;
      return true;
    }

    public void StartDispense()
    {
      Driver.Log.Info("UDCP-Dispenser driver: DriverDispense()");
      StringBuilder dispenseInfo = new StringBuilder(200);
      bool hasMissingIngredient = false;
      string missingIngredientNames = "";
      IList<string> codes = new List<string>();
      IList<double> amounts = new List<double>();
      using (IEnumerator<SampleDS.SolidRecipeRow> enumerator = ((IEnumerable<SampleDS.SolidRecipeRow>) sample.SolidRecipe).GetEnumerator())
      {
        while (enumerator.MoveNext())
        {
          SampleDS.SolidRecipeRow recipeRow = enumerator.Current;
          // Amounts at or below 1E-05 are logged and skipped rather than dispensed or listed.
          if (recipeRow.FormulationConcentration > 1E-05)
          {
            // An unmapped ingredient does not stop the dispense; its name is added to a
            // newline-separated list that heads the info box shown after the start.
            if (!ingredientMapping.GetOldDictionaryMapping().ContainsKey(recipeRow.Ingredient_OID))
            {
              Driver.Log.Warn("UDCP-Dispenser driver: Trouble with finding ingredient: " + recipeRow.IngredientName);
              hasMissingIngredient = true;
              missingIngredientNames = missingIngredientNames + "\n" + recipeRow.IngredientName;
            }
            else
            {
              DispenserDS.DispenserIngredientRow ingredientRow = ingredientMapping.GetOldDictionaryMapping()[recipeRow.Ingredient_OID];
              // Type 0 goes to the machine, type 2 is listed for manual addition with its
              // formatted amount, and any other type is silently ignored.
              switch (ingredientRow.IngredientDispenseType)
              {
                case 0:
                  // codes and amounts grow together, so index i of one always matches index i of
                  // the other; an empty code falls back to the ingredient name.
                  codes.Add(ingredientRow.Code.Length > 0 ? ingredientRow.Code : recipeRow.IngredientName);
                  amounts.Add(recipeRow.FormulationConcentration);
                  continue;
                case 2:
                  if (dispenseInfo.Length != 0)
                  {
                    dispenseInfo.Append("\n");
                  }
                  dispenseInfo.Append(recipeRow.IngredientName);
                  if (ingredientRow.Code.Length > 0)
                  {
                    dispenseInfo.Append(" (").Append(ingredientRow.Code).Append(")");
                  }
                  dispenseInfo.Append(" : ").Append(this.DriverFormatAmount(recipeRow.FormulationConcentration));
                  continue;
                default:
                  continue;
              }
            }
          }
          else
            Driver.Log.Warn("UDCP-Dispenser driver: ingredient amount too small: " + recipeRow.FormulationConcentration.ToString() + " " + recipeRow.IngredientName);
        }
      }
      // Both headers are inserted at position 0, and the missing-ingredient header goes in second,
      // so it ends up above the manual-addition list.
      if (dispenseInfo.Length > 0)
        dispenseInfo.Insert(0, this.literals.GetLiteral("INGREDIENT_TO_ADD_MANUALLY") + this.DriverFormatUnit() + ") :\n");
      if (hasMissingIngredient)
        dispenseInfo.Insert(0, this.literals.GetLiteral("ONE_INGREDIENT_IS_MISSING") + ":" + missingIngredientNames);
      bool dispenseStarted = false;
      string errorMessage = string.Empty;
      // With no machine-dispensed ingredient, only an error box is shown; no worker starts and
      // OnDispenseDone is not raised.
      if (codes.Count == 0)
      {
        errorMessage = this.literals.GetLiteral("NOTHING_TO_DISPENSE");
      }
      else
      {
        this.productName = resultDs == null || resultDs.Result[0] == null ? "" : resultDs.Result[0].ColorantsetName ?? "";
        this.colorName = "";
        // The result name and the sample name are joined with "|", so "Red" and "S1" give
        // "Red|S1", and either one alone is used unchanged.
        if (resultDs != null && resultDs.Result[0] != null && resultDs.Result[0].Name != null)
          this.colorName = resultDs.Result[0].Name;
        if (sample != null && sample.Sample[0] != null && sample.Sample[0].Name != null)
        {
          if (this.colorName.Length > 0)
            this.colorName += "|";
          this.colorName += sample.Sample[0].Name;
        }
        // An absent or empty prefilled name is sent as "Base".
        this.baseCode = this.canDataRow == null || this.canDataRow.IsPrefilledNameNull() || this.canDataRow.PrefilledName.Length == 0 ? "Base" : this.canDataRow.PrefilledName;
        this.canName = this.canDataRow == null ? "" : this.canDataRow.Name;
        // A still-running stage from an earlier job is asked to stop; its loop then disposes that
        // job before the new one proceeds.
        if (this.dispenseWorker != null && this.dispenseWorker.IsBusy && !this.dispenseWorker.CancellationPending)
          this.dispenseWorker.CancelAsync();
        DispenseJob dispenseJob = new DispenseJob(codes, amounts);
        this.RegisterEventHandlers(dispenseJob);
        DispenserForm instance = DispenserForm.Instance;
        instance.DispenseJob = dispenseJob;
        instance.Show();
        // Lets the form process its pending messages before it is restored from minimized and
        // activated.
        Application.DoEvents();
        if (instance.WindowState == FormWindowState.Minimized)
          instance.WindowState = FormWindowState.Normal;
        instance.Visible = true;
        instance.Activate();
        // The first stage only waits for the dispenser directory to be free; its completion
        // handler starts the next stage.
        this.dispenseWorker = new BackgroundWorker();
        this.dispenseWorker.WorkerSupportsCancellation = true;
        this.dispenseWorker.DoWork += new DoWorkEventHandler(this.CheckDispensingPreconditions);
        this.dispenseWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(this.CheckDispensingPreconditionsCompleted);
        this.dispenseWorker.RunWorkerAsync(dispenseJob);
        dispenseJob.Status = "ContactingDispenser";
        dispenseStarted = true;
      }
      // The user sees at most one box: the error, or else the collected information when the start
      // succeeded.
      if (!dispenseStarted)
      {
        Driver.Log.Warn("UDCP-Dispenser driver: StartDispense() -> errMsg: " + errorMessage);
        MessageBox.Show(errorMessage);
      }
      else if (dispenseInfo.Length > 0)
      {
        Driver.Log.Info("UDCP-Dispenser driver: StartDispense() -> infoDispense: " + dispenseInfo.ToString());
        MessageBox.Show(dispenseInfo.ToString(), this.literals.GetLiteral("INFO_ABOUT_DISPENSING"));
      }
      Driver.Log.Info("UDCP-Dispenser driver: StartDispense() -> done: " + dispenseStarted.ToString());
    }

    /// <summary>
    /// Each end path (Ok, cancel, abort, dispose) removes these same handlers so a finished job no
    /// longer calls back into the driver.
    /// </summary>
    private void RegisterEventHandlers(DispenseJob job)
    {
      job.Canceled += new EventHandler(this.JobCanceled);
      job.Ok += new EventHandler(this.Ok);
      job.Disposed += new EventHandler(this.JobDisposed);
      job.MessageReply += new EventHandler(this.MessageReply);
      job.Aborted += new EventHandler(this.JobAborted);
    }

    private void UnRegisterEventHandlers(DispenseJob job)
    {
      job.Canceled -= new EventHandler(this.JobCanceled);
      job.Ok -= new EventHandler(this.Ok);
      job.Disposed -= new EventHandler(this.JobDisposed);
      job.MessageReply -= new EventHandler(this.MessageReply);
      job.Aborted -= new EventHandler(this.JobAborted);
    }

    private void JobDisposed(object sender, EventArgs e)
    {
      if (!(sender is DispenseJob job))
        return;
      job.Canceled -= new EventHandler(this.JobCanceled);
      this.UnRegisterEventHandlers(job);
    }

    /// <summary>
    /// The sender carries the pressed button number as a boxed int, not the job; for button 2 the
    /// reply file reads "[Reply]" then "Button = 2".
    /// </summary>
    private void MessageReply(object sender, EventArgs e)
    {
      int buttonNumber = (int) sender;
      // The reply is written to a temporary file and moved into place before the signal file is
      // created, so the reader never sees a partly written reply.
      string tempReplyFile = this.ReplyFile + ".tmp";
      using (StreamWriter streamWriter = File.CreateText(tempReplyFile))
      {
        streamWriter.WriteLine("[Reply]");
        streamWriter.WriteLine("Button = " + buttonNumber.ToString());
      }
      File.Delete(this.ReplyFile);
      File.Move(tempReplyFile, this.ReplyFile);
      this.WriteEmptyFile(this.ReplySigFile);
    }

    private void JobCanceled(object sender, EventArgs e) => this.CancelJob(sender as DispenseJob);

    /// <summary>
    /// Stops the local stage, then signals the abort to the external program purely by creating
    /// both empty abort files.
    /// </summary>
    private void JobAborted(object sender, EventArgs e)
    {
      this.CancelJob(sender as DispenseJob);
      this.WriteEmptyFile(this.AbortFile);
      this.WriteEmptyFile(this.AbortSigFile);
    }

    /// <summary>
    /// Cancelling makes the running stage's loop dispose the job and set Cancel; GetDispenseJob
    /// then reports a failed dispense with zero cans.
    /// </summary>
    private void CancelJob(DispenseJob job)
    {
      if (this.dispenseWorker != null && this.dispenseWorker.IsBusy)
        this.dispenseWorker.CancelAsync();
      if (job == null)
        return;
      this.UnRegisterEventHandlers(job);
    }

    /// <summary>
    /// Reports success with the can count that CreateFormulaFile stored on the job.
    /// </summary>
    private void Ok(object sender, EventArgs e)
    {
      if (!(sender is DispenseJob job))
        return;
      this.UnRegisterEventHandlers(job);
      this.FireOnDispenseDone(new OnDispenseDoneEventArgs(true, job.NumberOfCans));
    }

    private string BusyFile => this.FileDir + busyFileName;

    private string CmdFile => this.FileDir + cmdFileName;

    private string CmdSigFile => this.FileDir + cmdSigFileName;

    private string MsgFile => this.FileDir + msgFileName;

    private string MsgSigFile => this.FileDir + msgSigFileName;

    private string ReplyFile => this.FileDir + replyFileName;

    private string ReplySigFile => this.FileDir + replySigFileName;

    private string ResultFile => this.FileDir + resultFileName;

    private string ResultSigFile => this.FileDir + resultSigFileName;

    private string AbortFile => this.FileDir + abortFileName;

    private string AbortSigFile => this.FileDir + abortSigFileName;

    /// <summary>
    /// Creates the file or truncates an existing one to zero length; only its presence matters to
    /// the protocol.
    /// </summary>
    private void WriteEmptyFile(string pathAndName)
    {
      StreamWriter streamWriter = File.CreateText(pathAndName);
      streamWriter.Close();
      streamWriter.Dispose();
    }

    /// <summary>
    /// First stage: polls every 100 ms while a previous command signal or the busy flag exists;
    /// cancellation is checked only when a job was passed.
    /// </summary>
    private void CheckDispensingPreconditions(object sender, DoWorkEventArgs doWorkEventArgs)
    {
      DispenseJob job = doWorkEventArgs.Argument as DispenseJob;
      BackgroundWorker backgroundWorker = sender as BackgroundWorker;
      doWorkEventArgs.Result = job;
      while (File.Exists(this.CmdSigFile) || File.Exists(this.BusyFile))
      {
        if (job != null)
        {
          job.Status = "UdcpDriverBusy";
          if (backgroundWorker != null && backgroundWorker.CancellationPending)
          {
            doWorkEventArgs.Cancel = true;
            job.Dispose();
            return;
          }
        }
        Thread.Sleep(100);
      }
      doWorkEventArgs.Result = job;
    }

    /// <summary>
    /// GetDispenseJob returns null after a cancel, an error or a job error, which stops the chain
    /// before the formula file is written.
    /// </summary>
    private void CheckDispensingPreconditionsCompleted(
      object sender,
      RunWorkerCompletedEventArgs e)
    {
      DispenseJob dispenseJob = this.GetDispenseJob(e);
      if (dispenseJob == null)
        return;
      this.dispenseWorker = new BackgroundWorker();
      this.dispenseWorker.WorkerSupportsCancellation = true;
      this.dispenseWorker.DoWork += new DoWorkEventHandler(this.CreateFormulaFile);
      this.dispenseWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(this.CreateFormulaFileCompleted);
      this.dispenseWorker.RunWorkerAsync(dispenseJob);
      dispenseJob.Status = "SendingRecipeToDispenser";
    }

    /// <summary>
    /// Second stage: writes the command file, optionally launches the external program, signals the
    /// command, then waits for the busy flag.
    /// </summary>
    private void CreateFormulaFile(object sender, DoWorkEventArgs e)
    {
      DispenseJob job = e.Argument as DispenseJob;
      BackgroundWorker backgroundWorker = sender as BackgroundWorker;
      DispenserUDCPDriverDS.ConfigurationRow configurationRow = this.configuration.Configuration[0];
      string cmdFile = this.CmdFile;
      // The content goes to a .tmp file and is moved over the old command file only when complete.
      string path = cmdFile + ".tmp";
      StreamWriter streamWriter = File.CreateText(path);
      streamWriter.WriteLine("@RUN");
      streamWriter.WriteLine("@CLR \"" + this.colorName + "\"");
      streamWriter.WriteLine("@PRD \"" + this.productName + "\" \"" + this.productName + "\"");
      streamWriter.WriteLine("@BAS \"" + this.baseCode + "\"");
      // FormulationType 1 sends "@WGH 1" and every other type sends "@WGH 0".
      streamWriter.WriteLine(dispenserRow.FormulationType == 1 ? "@WGH 1" : "@WGH 0");
      // For type 6 the unit line carries the shot volume with two decimals and the shot fraction;
      // otherwise MultiplyByThousand selects "@UNT 1 1" with amounts scaled by 1000 below, or
      // "@UNT 1000 1" with amounts written as they are.
      if (dispenserRow.FormulationType == 6)
        streamWriter.WriteLine("@UNT " + dispenserRow.ShotVolume.ToString("N2", CultureInfo.InvariantCulture) + " " + dispenserRow.ShotFraction.ToString());
      else
        streamWriter.WriteLine(configurationRow.MultiplyByThousand ? "@UNT 1 1" : "@UNT 1000 1");
      // Only the cans still to be made are requested, and never fewer than one: 5 ordered with 2
      // produced gives "@LQT 3", and 5 with 5 produced still gives "@LQT 1". Because of the Max,
      // cansToProduce is never zero or negative here.
      int cansToProduce = Math.Max(1, productionDataRow.NumberOfCans - productionDataRow.NumberProducedCans);
      streamWriter.WriteLine("@LQT " + cansToProduce.ToString());
      streamWriter.WriteLine("@CAN \"" + this.canName + "\" 1000");
      streamWriter.WriteLine("@FRM 1000");
      // All ingredients go on the single @CNT line as code and amount pairs separated by spaces.
      streamWriter.Write("@CNT");
      int index = 0;
      if (job == null)
        return;
      foreach (string code in job.Codes)
      {
        // Codes starting with "#" are written bare and all others are quoted, so "#12" stays #12
        // while Red becomes "Red".
        if (code.StartsWith("#"))
          streamWriter.Write(" " + code);
        else
          streamWriter.Write(" \"" + code + "\"");
        // Amounts use six decimals in the invariant culture: 0.0125 gives "12.500000" when
        // multiplied by 1000 and "0.012500" otherwise.
        if (configurationRow.MultiplyByThousand)
          streamWriter.Write(" " + (1000.0 * job.Amounts[index++]).ToString("F6", CultureInfo.InvariantCulture));
        else
          streamWriter.Write(" " + job.Amounts[index++].ToString("F6", CultureInfo.InvariantCulture));
      }
      streamWriter.WriteLine();
      streamWriter.WriteLine("@END");
      streamWriter.Close();
      streamWriter.Dispose();
      File.Delete(cmdFile);
      File.Move(path, cmdFile);
      // A path ending in " %1" has those three characters cut off and the formula directory passed
      // as the argument, so "C:\\x\\drv.exe %1" starts C:\\x\\drv.exe with that directory.
      if (configurationRow.StartDriverExecutable && configurationRow.DriverExePath.Length > 0)
      {
        string driverExePath = configurationRow.DriverExePath.Trim();
        string driverArguments = null;
        if (driverExePath.EndsWith(" %1"))
        {
          driverExePath = driverExePath.Substring(0, driverExePath.Length - 3);
          driverArguments = configurationRow.DriverFormulaDirectoryPath;
        }
        System.Diagnostics.Process.Start(driverExePath, driverArguments);
      }
      // The command signal is created only after the command file is in place and the program has
      // been started.
      this.WriteEmptyFile(this.CmdSigFile);
      if (cansToProduce <= 0)
        job.Error = this.literals.GetLiteral("CANNOT_CREATE_FILE_FOR_UDCP");
      job.NumberOfCans = cansToProduce;
      e.Result = job;
      // The external program creating the busy flag marks that it has taken the command; until
      // then, a cancel disposes the job and ends the wait.
      while (!File.Exists(this.BusyFile))
      {
        if (backgroundWorker != null && backgroundWorker.CancellationPending)
        {
          e.Cancel = true;
          job.Dispose();
          break;
        }
        Thread.Sleep(100);
      }
    }

    /// <summary>
    /// Third stage: waits for the dispenser to reply with either a message or a result.
    /// </summary>
    private void CreateFormulaFileCompleted(object sender, RunWorkerCompletedEventArgs e)
    {
      DispenseJob dispenseJob = this.GetDispenseJob(e);
      if (dispenseJob == null)
        return;
      this.dispenseWorker = new BackgroundWorker();
      this.dispenseWorker.WorkerSupportsCancellation = true;
      this.dispenseWorker.DoWork += new DoWorkEventHandler(this.Wait);
      this.dispenseWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(this.WaitCompleted);
      this.dispenseWorker.RunWorkerAsync(dispenseJob);
      dispenseJob.Status = "DispensingRecipe";
    }

    /// <summary>
    /// Polls every 100 ms until a result signal or a message signal exists, or until cancellation
    /// disposes the job.
    /// </summary>
    private void Wait(object sender, DoWorkEventArgs e)
    {
      BackgroundWorker backgroundWorker = sender as BackgroundWorker;
      DispenseJob job = e.Argument as DispenseJob;
      while (!File.Exists(this.ResultSigFile) && !File.Exists(this.MsgSigFile))
      {
        if (backgroundWorker != null && backgroundWorker.CancellationPending)
        {
          e.Cancel = true;
          if (job != null)
            job.Dispose();
          return;
        }
        Thread.Sleep(100);
      }
      e.Result = job;
    }

    private void WaitCompleted(object sender, RunWorkerCompletedEventArgs e)
    {
      DispenseJob dispenseJob = this.GetDispenseJob(e);
      if (dispenseJob == null)
        return;
      // A message signal is handled before a result signal; its lines go to the job, the signal is
      // deleted so the next Wait does not see it again, and a new Wait stage starts for the next
      // reply.
      if (File.Exists(this.MsgSigFile))
      {
        if (File.Exists(this.MsgFile))
        {
          string[] messageLines = File.ReadAllLines(this.MsgFile);
          Driver.Log.Debug(messageLines);
          dispenseJob.MessageLines = messageLines;
          File.Delete(this.MsgSigFile);
        }
        this.dispenseWorker = new BackgroundWorker();
        this.dispenseWorker.WorkerSupportsCancellation = true;
        this.dispenseWorker.DoWork += new DoWorkEventHandler(this.Wait);
        this.dispenseWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(this.WaitCompleted);
        this.dispenseWorker.RunWorkerAsync(dispenseJob);
      }
      else
      {
        // Without both result files nothing happens; otherwise the lines go to the job and the
        // signal is deleted, and no further stage follows.
        if (!File.Exists(this.ResultSigFile) || !File.Exists(this.ResultFile))
          return;
        string[] resultLines = File.ReadAllLines(this.ResultFile);
        Driver.Log.Debug(resultLines);
        dispenseJob.ResultLines = resultLines;
        File.Delete(this.ResultSigFile);
      }
    }

    /// <summary>
    /// The shared gate for every completed stage: Cancelled and Error are checked first because
    /// reading Result after a cancel or failure throws; a job carrying an error shows a box and
    /// reports failure, while a null result returns null without raising any event.
    /// </summary>
    private DispenseJob GetDispenseJob(RunWorkerCompletedEventArgs e)
    {
      if (e.Cancelled || e.Error != null)
      {
        this.FireOnDispenseDone(new OnDispenseDoneEventArgs(false, 0));
        return null;
      }
      DispenseJob result = e.Result as DispenseJob;
      if (result == null)
        return result;
      if (!string.IsNullOrEmpty(result.Error))
      {
        MessageBoxHelper.Instance.Error(result.Error);
        this.FireOnDispenseDone(new OnDispenseDoneEventArgs(false, 0));
        return null;
      }
      return result;
    }

    /// <summary>
    /// A single row whose directory is C:\\FormulaFiles\\UDCPDispenser and whose remaining values
    /// are false, false and empty.
    /// </summary>
    private void CreateDefaultConfiguration()
    {
      this.configuration = new DispenserUDCPDriverDS();
      this.configuration.Configuration.AddConfigurationRow("C:\\FormulaFiles\\UDCPDispenser", false, false, "");
    }

    /// <summary>
    /// The old data set is disposed first; if the XML cannot be read, the defaults replace whatever
    /// ReadXml had partly loaded.
    /// </summary>
    private void RebuildConfiguration()
    {
      if (this.configuration != null)
      {
        this.configuration.Dispose();
        this.configuration = null;
      }
      // A null or empty configString selects the defaults; anything else goes to ReadXml.
      if (string.IsNullOrEmpty(this.configString))
      {
        this.CreateDefaultConfiguration();
      }
      else
      {
        StringReader stringReader = new StringReader(this.configString);
        this.configuration = new DispenserUDCPDriverDS();
        try
        {
          this.configuration.ReadXml(stringReader);
        }
        catch
        {
          this.CreateDefaultConfiguration();
        }
      }
    }

    public string DisplayName => this.GetLiteral("DISPLAY_NAME");

    public string ConfigString
    {
      get => this.configString;
      // Setting the string rebuilds the configuration at once, discarding any unsaved edits.
      set
      {
        this.configString = value;
        this.RebuildConfiguration();
      }
    }

    /// <summary>
    /// The form edits the live configuration; OK saves it back into configString as XML, while any
    /// other result rebuilds from configString and so undoes the edits.
    /// </summary>
    public void ConfigurationForm(IDispenserDriver driver)
    {
      ConfigurationForm configurationForm = new ConfigurationForm(this.configuration);
      if (configurationForm.ShowDialog() == DialogResult.OK)
      {
        StringWriter stringWriter = new StringWriter();
        this.configuration.WriteXml(stringWriter);
        this.configString = stringWriter.ToString();
      }
      else
        this.RebuildConfiguration();
    }

    /// <summary>
    /// Creates the default configuration on first use, so the returned data set is never null.
    /// </summary>
    public DataSet GetConfiguration()
    {
      if (this.configuration == null)
        this.CreateDefaultConfiguration();
      return this.configuration;
    }

    public void Dispose()
    {
    }

    public bool ModuleInit(IDispenserDriver alreadyInitializedDriver) => true;

    public bool ModuleChange(IDispenserDriver previousDriver) => true;

    public bool IsDriverFormulationAllowed(FORMULATION_TYPE formulationType)
    {
      switch (formulationType)
      {
        // None, Enriching, IncrementalEnriching, CorrectionTrialFormula (another version's types) fall to default: false.
        case FORMULATION_TYPE.Volume:
        case FORMULATION_TYPE.Weight:
        case FORMULATION_TYPE.Shots:
          return true;
        default:
          return false;
      }
    }

    /// <summary>
    /// One canister per distinct code, where the first mapped row for a code sets its density; both
    /// levels are 1000 / Density, so a density of 1.25 gives 800, and a density of zero gives
    /// infinity under double division.
    /// </summary>
    public virtual IList<Selratia.Dispenser.UI.Canister> Canisters
    {
      get
      {
        IList<Selratia.Dispenser.UI.Canister> canisterList = new List<Selratia.Dispenser.UI.Canister>();
        if (this.ingredientMapping != null)
        {
          IList<string> addedCodes = new List<string>();
          foreach (DispenserDS.DispenserIngredientRow ingredientRow in this.ingredientMapping.GetOldDictionaryMapping().Values)
          {
            string code = ingredientRow.Code;
            if (!addedCodes.Contains(code))
            {
              addedCodes.Add(code);
              Selratia.Dispenser.UI.Canister canister = new Selratia.Dispenser.UI.Canister(code, code);
              canister.MaximumLevel = 1000.0 / ingredientRow.Density;
              canister.CurrentLevel = 1000.0 / ingredientRow.Density;
              canister.Density = ingredientRow.Density;
              canisterList.Add(canister);
            }
          }
        }
        return canisterList;
      }
    }

    public bool DriverClose() => true;

    /// <summary>
    /// A null mapping leaves both the mapping and the sample unchanged, even when a sample is
    /// passed.
    /// </summary>
    public void SetIngredients(IngredientMapping recipeIngredientMapping, SampleDS recipeSample)
    {
      if (recipeIngredientMapping == null)
        return;
      this.ingredientMapping = recipeIngredientMapping;
      this.sample = recipeSample;
    }

    public bool StartMaintenance(DispenserDS.DispenserRow row, IngredientMapping mapping) => false;

    public override bool DriverIsMaintenanceAvailable() => false;

    /// <summary>
    /// Initialization reports success immediately, with no dispenser contact.
    /// </summary>
    public bool StartDriverInit()
    {
      this.FireOnInitDone(new OnInitDoneEventArgs(true));
      return true;
    }

    public bool DriverClear()
    {
      this.productName = string.Empty;
      this.colorName = string.Empty;
      this.baseCode = string.Empty;
      return true;
    }

    public bool DriverSettings(DispenserDS.DispenserRow row)
    {
      dispenserRow = row;
      return true;
    }

    /// <summary>
    /// The number of decimals comes from ShotRoundOff's text with its zeros trimmed: 0.01 gives
    /// ".01" and so F2, 0.5 gives F1, and 1 or 10 give F0.
    /// </summary>
    public override string DriverFormatAmount(double amount)
    {
      string format = "F" + (dispenserRow.ShotRoundOff.ToString(CultureInfo.InvariantCulture).Trim('0').Length - 1).ToString();
      return amount.ToString(format);
    }

    /// <summary>
    /// Reads the first configuration row each time, so any change to the configuration applies to
    /// the next file access.
    /// </summary>
    private string FileDir => this.configuration.Configuration[0].DriverFormulaDirectoryPath;
  }
}
