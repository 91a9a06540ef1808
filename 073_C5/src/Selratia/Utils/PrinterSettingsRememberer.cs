/*
 * Remembers print dialog settings for each printer and context and keeps them as indented JSON in
 * a file under the user configuration path. A single lazily created instance loads the file when
 * it is built. Each save replaces the entry for its key and rewrites the whole file, while each
 * load looks an entry up and copies it back into a dialog. Disk access takes a lock on the type
 * object, the same lock Instance uses while creating the instance.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using Selratia.Domain.Abstractions.Factory;
using Selratia.Domain.WinForms.Interfaces.Services;
using Selratia.Domain.WinForms.Services;
using Selratia.Framework.Interfaces;

namespace Selratia.Utils;

public class PrinterSettingsRememberer
{
    /// <summary>
    /// Null-conditional, so the logger is null when no object factory exists yet; every later use
    /// goes through Log?.
    /// </summary>
    private static readonly IColibriLogger Log = ServiceLocator.ObjectFactory?.CreateLogger(typeof(PrinterSettingsRememberer));

    /// <summary>
    /// The leading backslash lets it be appended directly to the configuration directory path.
    /// </summary>
    private const string Filename = @"\PrinterSettings.bin";

    private static PrinterSettingsRememberer instance;

    private IDictionary<string, MyPrinterSetting> myPrinterSettings;

    private PrinterSettingsRememberer()
    {
        this.myPrinterSettings = new Dictionary<string,MyPrinterSetting>();
        this.LoadFromDisk();
    }

    public static PrinterSettingsRememberer Instance
    {
        get
        {
            if(instance == null)
            {
                // Checked again inside the lock so that two threads racing here build only one
                // instance, and so only one constructor reads the file.
                lock(typeof(PrinterSettingsRememberer))
                {
                    if(instance == null)
                    {
                        instance = new PrinterSettingsRememberer();
                    }
                }
            }
            return instance;
        }
    }

    public void SavePrinterSettings(PrintDialog printDialog, string context)
    {
        // For example printer "Printer1" with context "Labels" gives the key "Printer1-Labels", so
        // one printer can keep different settings per context.
        string key = printDialog.PrinterSettings.PrinterName + "-" + context;

        MyPrinterSetting setting = new MyPrinterSetting(printDialog);
        // The indexer overwrites any earlier entry for the same key instead of throwing on a
        // duplicate.
        this.myPrinterSettings[key] = setting;
        this.SaveToDisk();
    }

    public void LoadPrinterSettings(PrintDialog printDialog, string printerName, string context)
    {
        // The printer name is set on the dialog first, and the key is read back from it the same
        // way SavePrinterSettings builds it; when no entry matches, the dialog keeps its current
        // settings apart from the new printer name.
        printDialog.PrinterSettings.PrinterName = printerName;
        string key = printDialog.PrinterSettings.PrinterName + "-" + context;

        if(this.myPrinterSettings.ContainsKey(key))
        {
            this.myPrinterSettings[key].RestoreSettings(printDialog);
        }
    }

    public void SaveToDisk()
    {
        lock(typeof(PrinterSettingsRememberer))
        {
            try
            {
                var fileService = ServiceLocator.ObjectFactory.Create<IFileService>();
                // The directory is created before the file is written, so a first save on a new
                // machine does not fail on a missing folder.
                fileService.CreateDirectoryWithFullPermissionToEverybody(ColibriPaths.Instance.UserConfigurationPath);
                // The old file is deleted before a new one is created, so the file always holds
                // the full dictionary as it is now.
                File.Delete(ColibriPaths.Instance.UserConfigurationPath + Filename);
                using(FileStream fs = new FileStream(ColibriPaths.Instance.UserConfigurationPath + Filename, FileMode.Create))
                {
                    var resultJson = Newtonsoft.Json.JsonConvert.SerializeObject(this.myPrinterSettings, Newtonsoft.Json.Formatting.Indented);
                    using (var sw = new StreamWriter(fs))
                    {
                        sw.Write(resultJson);
                    }
                }
            }
            catch(Exception e)
            {
                // Failures are only logged; the settings in memory stay as they are.
                Log?.Error(e.Message, e);
            }
        }
    }

    public void LoadFromDisk()
    {
        lock(typeof(PrinterSettingsRememberer))
        {
            try
            {
                using (var fs = new FileStream(ColibriPaths.Instance.GetExistingFileName(ColibriPaths.Instance.UserConfigurationPath, Filename), FileMode.Open, FileAccess.Read, FileShare.Read))
                {
                    using (StreamReader reader = new StreamReader(fs))
                    {
                        var json = reader.ReadToEnd();
                        // Replaces the whole dictionary; if reading fails before this line, the
                        // empty dictionary from the constructor remains.
                        this.myPrinterSettings = Newtonsoft.Json.JsonConvert.DeserializeObject<Dictionary<string, MyPrinterSetting>>(json);
                    }
                }
            }
            catch
            {
                // Log because this is an error the user can fix by deleting the file
                Log?.Error("Could not load Printer Settings");
            }
        }
    }

    [Serializable]
    private class MyPrinterSetting
    {
        private readonly System.Drawing.Printing.PrinterSettings printerSettings;
        private readonly bool allowSomePages;
        private readonly bool allowCurrentPage;
        private readonly bool allowPrintToFile;
        private readonly bool allowSelection;
        private readonly bool printToFile;
        private readonly bool showHelp;
        private readonly bool showNetwork;

        public MyPrinterSetting(PrintDialog printDialog)
        {
            this.allowSomePages = printDialog.AllowSomePages;
            this.allowCurrentPage = printDialog.AllowCurrentPage;
            this.allowSelection = printDialog.AllowSelection;
            this.allowPrintToFile = printDialog.AllowPrintToFile;
            this.printToFile = printDialog.PrintToFile;
            this.showHelp = printDialog.ShowHelp;
            this.showNetwork = printDialog.ShowNetwork;
            // Cloned so that later edits made through the same dialog do not change the stored
            // snapshot.
            this.printerSettings = (System.Drawing.Printing.PrinterSettings) printDialog.PrinterSettings.Clone();
        }

        public void RestoreSettings(PrintDialog printDialog)
        {
            // The stored PrinterSettings object itself is handed to the dialog, not a copy, so
            // later edits in that dialog also change the entry in memory.
            printDialog.PrinterSettings = this.printerSettings;
            printDialog.AllowSomePages = this.allowSomePages;
            printDialog.AllowCurrentPage = this.allowCurrentPage;
            printDialog.AllowSelection = this.allowSelection;
            printDialog.AllowPrintToFile = this.allowPrintToFile;
            printDialog.PrintToFile = this.printToFile;
            printDialog.ShowHelp = this.showHelp;
            printDialog.ShowNetwork = this.showNetwork;
        }
    }
}
