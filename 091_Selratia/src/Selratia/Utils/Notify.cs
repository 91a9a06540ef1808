/*
 * Sends notification e-mail over SMTP and decides whether a job shows notification options. The
 * low-level SendEMail builds an SmtpClient and a MailMessage from string settings. It reports
 * failure through its return value and the feedback text instead of throwing. The job overload
 * reads the Notify settings from the configuration manager, adds the job's assigned users to the
 * recipients, and logs an error when sending fails.
 */
namespace Selratia.Utils
{
	using System;
	using System.Net.Mail;
	using System.Net;
	using Selratia.Biz.Interfaces;
	using Selratia.Domain;
	using Selratia.Domain.Constants;

	using log4net;
	using static Selratia.Domain.Abstractions.Factory.ServiceLocator;
	using Selratia.Domain.Interfaces.Services;

	/// <summary>
	///Summary description for Notify.
	/// </summary>
	public class Notify
	{
		/// <summary>
		/// Port and enableSsl are parsed only when non-empty, and empty values keep the SmtpClient
		/// defaults. A value such as "abc" throws inside the try and comes back as false, with the
		/// parse error in feedback.
		/// </summary>
		public static bool SendEMail(string smtpServer, string port, string enableSsl, string userName, string password,
												   string from, string to, string subject, string body, out string feedback)
		{
			try
			{
				feedback = "";
				var smtpClient = new SmtpClient();
				MailMessage message = new MailMessage();

				//der Absender
				MailAddress fromAddress = new MailAddress(from);
				message.From = fromAddress;

				smtpClient.Host = smtpServer;

				if (!string.IsNullOrEmpty(port))
				{
					smtpClient.Port = int.Parse(port);
				}

				if (!string.IsNullOrEmpty(enableSsl))
				{
					smtpClient.EnableSsl = bool.Parse(enableSsl);
				}

				//### für die Authentifizierung beim SMTP-Server -->
				if (!string.IsNullOrEmpty(userName) && !string.IsNullOrEmpty(password))
				{
					smtpClient.UseDefaultCredentials = false;

					NetworkCredential SMTPUserInfo = new NetworkCredential(userName, password);

					smtpClient.Credentials = SMTPUserInfo;
				}

				//der Empfänger
				if (!string.IsNullOrEmpty(to))
				{
					// All recipients go to Bcc. MailAddressCollection.Add accepts a
					// comma-separated list, which is how the job overload passes several
					// addresses. When to is empty the message has no recipients, Send throws, and
					// the method returns false.
					message.Bcc.Add(to);
				}

				message.Subject = subject;
				message.Body = body;

				smtpClient.Send(message);

				return true;
			}
			catch (Exception ex)
			{
				feedback = ex.Message;
				return false;
			}
		}

		public static bool IsJobNotifyVisible(IJob job)
		{
			// Hidden for QC template jobs and for any job whose direct parent folder is a QC
			// template folder; folders further up are not checked.
			return job.FolderType != FolderType.QcTemplate &&
				(job.ParentFolder == null 
				|| job.ParentFolder.FolderType != FolderType.QcTemplateFolder);
		}

		public static void SendEMail(IJob job, string baseUrl)
		{
			var configManager = ObjectFactory.Create<IConfigurationManager>();
			string smtpServer = configManager.GetSetting("NotifyServer");
			string userName = configManager.GetSetting("NotifyUserName");
			string password = configManager.GetSetting("NotifyPassword");
			string from = configManager.GetSetting("NotifyFrom");
            string to = configManager.GetSetting("NotifyTo");
			string port = configManager.GetSetting("NotifyPort");
			string enableSsl = configManager.GetSetting("NotifyEnableSsl");

            // A comma is added only once to already holds something. A configured recipient plus
            // two assigned users therefore gives three comma-separated entries, and with no
            // configured recipient the list starts at the first user.
            foreach (var emailAddress in job.AssignedUsersEmailAddresses())
            {
                if (!string.IsNullOrEmpty(to))
                {
                    to += ",";
                }
                to += emailAddress;
            }

            string body = job.GetNotificationBody(baseUrl);
			string subject = job.GetNotificationSubject();

			// Only the job's OID is logged; the feedback text from the failed send is not written
			// out.
			if (!SendEMail(smtpServer, port, enableSsl, userName, password, from, to, subject, body, out var feedback))
			{
				var log = LogManager.GetLogger(typeof(Notify));
				log.Error("Send job notification failed for job " + job.OID);
			}
		}
	}
}
