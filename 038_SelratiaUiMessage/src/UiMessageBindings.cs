/*
 * Registers a do-nothing IMessageBoxService with the dependency container, so code that asks for
 * message boxes through the interface gets no dialog and no real answer back.
 */
using System;
using Selratia.Framework.DependencyInjection;
using Selratia.Ui.Message.MessageBoxEx;

namespace Selratia.Ui.Message;

public class UiMessageBindings : ColibriDiBindings
{
    /// <summary>
    /// Maps the interface to the private dummy class below, which is the only implementation this
    /// binding supplies.
    /// </summary>
    public override void Register(IContainer container)
    {
        container.Register<IMessageBoxService, DummyMessageBoxService>();
    }

    /// <summary>
    /// Notice methods return at once; each question returns a fresh default result whose Button is
    /// None, so it equals NONE but never YES, NO, CANCEL or any other button.
    /// </summary>
    private class DummyMessageBoxService : IMessageBoxService
    {
        public void Information(string message)
        {
        }

        public void Warning(string message)
        {
        }

        public void FatalError(Exception exception)
        {
        }

        public MessageBoxExResult YesAllYesNoQuestion(string question)
        {
            return new MessageBoxExResult();
        }

        public MessageBoxExResult YesNoQuestion(string question)
        {
            return new MessageBoxExResult();
        }

        public MessageBoxExResult YesNoQuestion(string question, params object[] placeholders)
        {
            return new MessageBoxExResult();
        }

        public MessageBoxExResult CancelAllCancelRenameAllRenameQuestion(string message, string name)
        {
            return new MessageBoxExResult();
        }

        public MessageBoxExResult CancelAllCancelRenameQuestion(string message, string name)
        {
            return new MessageBoxExResult();
        }
    }
}
