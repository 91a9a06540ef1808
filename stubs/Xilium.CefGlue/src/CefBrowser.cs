// Stand-in for Xilium.CefGlue: browser, frame and the values they carry. Without Chromium no
// browser is ever created, so these hold what they are given and act only on themselves.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;

namespace Xilium.CefGlue
{
    public sealed class CefBrowser
    {
        private static int nextIdentifier;
        private readonly CefBrowserHost host;
        private readonly CefFrame mainFrame;

        /// <summary>
        /// CefGlue's browsers are created by CEF and have no public constructor; this stub lets
        /// code build one, numbers it from a static counter so the first gets Identifier 1, and
        /// gives it a host and a main frame for the given URL.
        /// </summary>
        public CefBrowser(string url)
        {
            Identifier = System.Threading.Interlocked.Increment(ref nextIdentifier);
            host = new CefBrowserHost(this);
            mainFrame = new CefFrame(this, url);
        }

        public int Identifier { get; }

        public bool IsClosed => host.IsClosed;

        public CefBrowserHost GetHost() => host;

        /// <summary>
        /// Null once the browser is closed.
        /// </summary>
        public CefFrame GetMainFrame() => host.IsClosed ? null : mainFrame;
    }

    public sealed class CefBrowserHost
    {
        internal CefBrowserHost(CefBrowser browser)
        {
            Browser = browser;
        }

        public CefBrowser Browser { get; }

        public bool IsClosed { get; private set; }

        /// <summary>
        /// forceClose is ignored and the browser counts as closed at once; in CEF, closing is
        /// asynchronous and goes through the life span handler's DoClose and OnBeforeClose, which
        /// this stub never calls.
        /// </summary>
        public void CloseBrowser(bool forceClose)
        {
            IsClosed = true;
        }
    }

    public sealed class CefFrame
    {
        private readonly List<string> executedScripts = new List<string>();

        internal CefFrame(CefBrowser browser, string url)
        {
            Browser = browser;
            Url = url;
        }

        public CefBrowser Browser { get; }

        public string Url { get; }

        public bool IsValid => !Browser.IsClosed;

        /// <summary>
        /// Scripts handed to the frame; there is no JavaScript engine to run them.
        /// </summary>
        public IReadOnlyList<string> ExecutedScripts => executedScripts;

        /// <summary>
        /// url and line are ignored here, whereas CEF uses them to report script errors.
        /// </summary>
        public void ExecuteJavaScript(string code, string url, int line)
        {
            if (!IsValid)
                throw new InvalidOperationException("The frame is no longer valid.");
            executedScripts.Add(code);
        }
    }

    public sealed class CefRequest
    {
        private NameValueCollection headers = new NameValueCollection(StringComparer.InvariantCultureIgnoreCase);

        public string Url { get; set; }

        public string Method { get; set; } = "GET";

        public CefPostData PostData { get; set; }

        public NameValueCollection GetHeaderMap() => new NameValueCollection(headers);

        public void SetHeaderMap(NameValueCollection headerMap)
        {
            headers = new NameValueCollection(StringComparer.InvariantCultureIgnoreCase) { headerMap };
        }
    }

    public sealed class CefPostData
    {
        private readonly List<CefPostDataElement> elements = new List<CefPostDataElement>();

        public int Count => elements.Count;

        public CefPostDataElement[] GetElements() => elements.ToArray();

        public void Add(CefPostDataElement element) => elements.Add(element);
    }

    /// <summary>
    /// One part of a request body: bytes, or the path of a file whose content is sent.
    /// </summary>
    public sealed class CefPostDataElement
    {
        private byte[] bytes = new byte[0];
        private string file;

        public void SetToBytes(byte[] value)
        {
            bytes = (byte[])value.Clone();
            file = null;
        }

        public void SetToFile(string fileName)
        {
            file = fileName;
            bytes = new byte[0];
        }

        public long BytesCount => bytes.Length;

        public byte[] GetBytes() => (byte[])bytes.Clone();

        public string GetFile() => file;
    }

    public sealed class CefResponse
    {
        private NameValueCollection headers = new NameValueCollection(StringComparer.InvariantCultureIgnoreCase);

        public string MimeType { get; set; }

        public int Status { get; set; }

        public string StatusText { get; set; }

        public NameValueCollection GetHeaderMap() => new NameValueCollection(headers);

        public void SetHeaderMap(NameValueCollection headerMap)
        {
            headers = new NameValueCollection(StringComparer.InvariantCultureIgnoreCase) { headerMap };
        }
    }

    /// <summary>
    /// Tells the requester that an answer is ready (Continue) or will not come (Cancel).
    /// </summary>
    public class CefCallback : IDisposable
    {
        public bool Continued { get; private set; }

        public bool Cancelled { get; private set; }

        /// <summary>
        /// Only sets a flag; CefGlue's callback tells CEF to resume the pending request.
        /// </summary>
        public void Continue() => Continued = true;

        public void Cancel() => Cancelled = true;

        public void Dispose()
        {
        }
    }

    public sealed class CefResourceSkipCallback : IDisposable
    {
        public long? BytesSkipped { get; private set; }

        public void Continue(long bytesSkipped) => BytesSkipped = bytesSkipped;

        public void Dispose()
        {
        }
    }

    public sealed class CefResourceReadCallback : IDisposable
    {
        public int? BytesRead { get; private set; }

        public void Continue(int bytesRead) => BytesRead = bytesRead;

        public void Dispose()
        {
        }
    }

    public sealed class CefDownloadItem
    {
        public uint Id { get; set; }
        public int PercentComplete { get; set; }
        public long CurrentSpeed { get; set; }
        public long ReceivedBytes { get; set; }
        public string FullPath { get; set; }
    }

    public sealed class CefBeforeDownloadCallback
    {
        public string DownloadPath { get; private set; }

        public bool ShowDialog { get; private set; }

        public void Continue(string downloadPath, bool showDialog)
        {
            DownloadPath = downloadPath;
            ShowDialog = showDialog;
        }
    }

    public sealed class CefDownloadItemCallback
    {
        public bool Cancelled { get; private set; }

        public void Cancel() => Cancelled = true;
    }

    /// <summary>
    /// The switches of a child process's command line.
    /// </summary>
    public sealed class CefCommandLine
    {
        private readonly List<KeyValuePair<string, string>> switches = new List<KeyValuePair<string, string>>();

        public void AppendSwitch(string name, string value)
        {
            switches.Add(new KeyValuePair<string, string>(name, value));
        }

        public string GetSwitchValue(string name) => switches.FindLast(x => x.Key == name).Value;
    }

    public sealed class CefProcessMessage
    {
        public CefProcessMessage(string name)
        {
            Name = name;
        }

        public string Name { get; }

        public CefListValue Arguments { get; } = new CefListValue();
    }

    public enum CefValueType
    {
        Invalid,
        Null,
        Bool,
        Int,
        Double,
        String,
        Binary,
        Dictionary,
        List,
    }

    public sealed class CefListValue
    {
        private readonly List<object> values = new List<object>();

        public int Count => values.Count;

        public bool SetString(int index, string value) => Set(index, value);

        public string GetString(int index) => (string)values[index];

        public CefValueType GetValueType(int index)
        {
            if (index < 0 || index >= values.Count) return CefValueType.Invalid;
            switch (values[index])
            {
                case null: return CefValueType.Null;
                case string _: return CefValueType.String;
                case bool _: return CefValueType.Bool;
                case int _: return CefValueType.Int;
                case double _: return CefValueType.Double;
                default: return CefValueType.Invalid;
            }
        }

        private bool Set(int index, object value)
        {
            while (values.Count <= index) values.Add(null);
            values[index] = value;
            return true;
        }
    }

    public sealed class CefDictionaryValue
    {
    }

    /// <summary>
    /// The items of a context menu.
    /// </summary>
    public sealed class CefMenuModel
    {
        private readonly List<string> items = new List<string>();

        public int Count => items.Count;

        public bool Clear()
        {
            items.Clear();
            return true;
        }
    }
}
