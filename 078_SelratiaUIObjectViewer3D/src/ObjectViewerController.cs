/*
 * Connects the viewer form to the 3D engine. The controller registers itself with the form's
 * object list control, gives the engine a free-rotation camera, and adds .cvz files that the user
 * picks.
 */
using Selratia.Biz.ObjectViewer3D.Core;
using Selratia.Biz.ObjectViewer3D.Objects;
using Selratia.Biz.ObjectViewer3D.Tools.ObjectLoader;
using System.Windows.Forms;

namespace Selratia.UI.ObjectViewer3D
{
    public class ObjectViewerController
    {
        protected ObjectViewerForm Form;
        protected IObjectViewer Engine;
        protected CameraFreeRotation Camera;

        public ObjectViewerController(ObjectViewerForm form, IObjectViewer engine)
        {
            Form = form;
            Engine = engine;
            Form.objectManagementControl1.Controller = this;

            Camera = new CameraFreeRotation();
            // Together with NearZ 0.5, this sets the depth range the camera draws.
            Camera.FarZ = 1000.0f;
            Camera.NearZ = 0.5f;
            Engine.Camera = Camera;
        }

        public void DoLoadObjectFromFile()
        {
            OpenFileDialog fo = new OpenFileDialog();
            fo.Title = "Load file (Prototype)";

            if (fo.ShowDialog() != DialogResult.OK || fo.FileName == null)
                return;

            // The check is case-sensitive on the last four characters, so "part.CVZ" is ignored
            // without any message.
            if (fo.FileName.Substring(fo.FileName.Length - 4, 4) != ".cvz")
                return;

            Object3D obj;
            obj = new ObjectLoaderCvz().LoadFromFile(fo.FileName);

            Engine.AddObject(obj);
        }
    }
}
