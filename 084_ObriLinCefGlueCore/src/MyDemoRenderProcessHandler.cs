/*
 * Registers a V8 extension whose JavaScript function nativeImplementation(onSuccess) forwards to a
 * native handler. The handler returns true at once and calls onSuccess later. It captures the
 * current V8 context and this thread's task runner, waits three seconds on a new thread, and then
 * posts a CefCallbackTask through that runner. The task builds two arguments, an array holding one
 * metadata object and the string from LoadImage, and calls the callback in the captured context.
 */
using System.Threading;
using ObriLin.CefGlue.Core.EmbeddedBrowser;
using Xilium.CefGlue;

namespace ObriLin.CefGlue.Core
{
    public class MyDemoRenderProcessHandler : CefRenderProcessHandler
    {
        private MyCustomCefV8Handler myCefV8Handler = new MyCustomCefV8Handler();
        
        protected override void OnWebKitInitialized()
        {
            base.OnWebKitInitialized();
            // The extension's native declaration binds MyNativeFunction to myCefV8Handler, so
            // calls from the page reach Execute below.
            CefRuntime.RegisterExtension("myExtension", "nativeImplementation = function(onSuccess) {\r\n                native function MyNativeFunction(onSuccess);\r\n                return MyNativeFunction(onSuccess);\r\n            };", myCefV8Handler);
        }
    }
    
    internal class MyCustomCefV8Handler : CefV8Handler
    {
        protected override bool Execute(string name, CefV8Value obj, CefV8Value[] arguments, out CefV8Value returnValue, out string exception)
        {
            CefV8Context context = CefV8Context.GetCurrentContext();
            CefTaskRunner taskRunner = CefTaskRunner.GetForCurrentThread();
            // The first JavaScript argument is taken as the callback; a call with no arguments
            // throws IndexOutOfRangeException here.
            CefV8Value callback = arguments[0];

            new Thread(new ThreadStart(() =>
            {
                Thread.Sleep(3000);
                // Posting through the captured runner makes the callback run on the thread that
                // owns the context and the V8 values.
                taskRunner.PostTask(new CefCallbackTask(context, callback));
                return;
            })).Start();

            returnValue = CefV8Value.CreateBool(true);
            exception = null;
            return true;
        }
    }
    
    internal partial class CefCallbackTask : CefTask
    {
        private readonly CefV8Context context;
        private readonly CefV8Value callback;

        public CefCallbackTask(CefV8Context context, CefV8Value callback)
        {
            this.context = context;
            this.callback = callback;
        }

        protected override void Execute()
        {
            CefV8Value[] argumentsArray = CreateCallbackArguments();
            callback.ExecuteFunctionWithContext(context, null, argumentsArray);
        }

        private CefV8Value[] CreateCallbackArguments()
        {
            var imageString = LoadImage("C:\\hamb.jpg");
            
            // V8 values are created while the captured context is entered, and it is exited before
            // the array is returned.
            context.Enter();

            CefV8Value imageResult = CefV8Value.CreateString(imageString);

            var metaInfo = CefV8Value.CreateObject(null, null);

            var coolArray = CefV8Value.CreateArray(1);
            
            metaInfo.SetValue("name", CefV8Value.CreateString("V8"), CefV8PropertyAttribute.None);
            metaInfo.SetValue("isEnabled", CefV8Value.CreateInt(0), CefV8PropertyAttribute.None);
            metaInfo.SetValue("isFromJSCode", CefV8Value.CreateBool(false), CefV8PropertyAttribute.None);
            
            coolArray.SetValue(0, metaInfo);
            
            context.Exit();
            
            return new CefV8Value[] { coolArray, imageResult };
        }
    }
}
