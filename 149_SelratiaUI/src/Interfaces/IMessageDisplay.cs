/*
 * Shows a message with a title; the severity defaults to Critical, the message type to Normal, and
 * an exception is optional.
 */
using Selratia.Domain.Constants;
using System;
using static Selratia.Domain.Constants.ToastModel;

namespace Selratia.Ui.Interfaces;

public interface IMessageDisplay
{
    void ShowMessage(string message, string title, ToastrTypeEnum toastrTypeEnum = ToastrTypeEnum.Critical, ToastrMessageTypeEnum toastrMessageTypeEnum = ToastrMessageTypeEnum.Normal, Exception? e = null);
}
