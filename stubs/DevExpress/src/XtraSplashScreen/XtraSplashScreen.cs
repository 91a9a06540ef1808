// Stand-in written for this project: the parts of DevExpress (DevExpress.XtraSplashScreen) that the tree uses.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.XtraSplashScreen;

public class SplashScreenManager : System.ComponentModel.Component
{
}
