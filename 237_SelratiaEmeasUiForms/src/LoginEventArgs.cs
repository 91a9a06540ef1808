/*
 * Handler signature for login events, receiving the sender and LoginEventArgs.
 */
namespace Selratia.Emeas.Ui.Forms;

public delegate void LoginEventHandler(object sender, LoginEventArgs e);
