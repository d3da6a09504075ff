/*
 * Sends one email per address row of the current profile, optionally limited to a set of group
 * ids, and reports each step through the ReportProgress and Completed events. Start resets the
 * counters and calls InitializeEmails, which fills dataSet1 with the "adresy" rows through an
 * OleDb query. It then calls Load, which reads the SMTP settings from profile items, configures
 * one SmtpClient and builds a MailMessage for each row with the shared title, body, file
 * attachments and inline images found by GetInlineAttachments. Both events are invoked without
 * null checks, so handlers must be attached before Start runs. Cancel only sets a flag that Load
 * polls once per row.
 */
using System;
using System.Collections;
using System.IO;
using Microsoft.Win32;
using System.Net.Mail;
using System.Net;
using System.Data;
using System.Data.OleDb;
using System.Data.SqlClient;

namespace Mailer
{
	public class CKolejkaProgress
	{

		/// <summary>
		/// Recreated by each InitializeEmails call; Load reads its "adresy" table.
		/// </summary>
		System.Data.DataSet dataSet1;

		public delegate void DReportProgress(int progress, string message);
		public delegate void DCompleted();

		public event DReportProgress ReportProgress;
		public event DCompleted Completed;


		/// <summary>
		/// Wyslanych counts messages that Send accepted. ProbowanoWyslac holds the 1-based position
		/// of the last row reached. Start compares the two for the final status.
		/// </summary>
		int Wyslanych;
		int ProbowanoWyslac;
		/// <summary>
		/// Set by Cancel and cleared by Start. Load checks it only at the top of each row, so a
		/// message already being sent still finishes.
		/// </summary>
		bool CancellationPending;

		public string MailMessage;
		public string MailTitle;

		/// <summary>
		/// File paths attached to every message; a missing file makes the Attachment constructor
		/// throw, which ends the whole run through Start's catch.
		/// </summary>
		public ArrayList MailAttachments;
		public ArrayList GroupIds;
		/// <summary>
		/// Rebuilt for each row by GetInlineAttachments from the same body.
		/// </summary>
		public ArrayList InlineMailAttachments;


		public bool isHtml;

		public bool isBusy;

		public CKolejkaProgress()
		{
			this.MailAttachments = new ArrayList();
			this.InlineMailAttachments = new ArrayList();
			this.Wyslanych=0;
			this.ProbowanoWyslac=0;
			this.isBusy = false;
			
		}

		public void Cancel()
		{
			CancellationPending = true;
		}

		/// <summary>
		/// Looks up the lowercased extension under HKEY_CLASSES_ROOT and uses its "Content Type"
		/// value; without that key or value the result stays application/octet-stream.
		/// </summary>
		private string GetMimeType(string Filename)
		{
			String mimeType = "application/octet-stream";
			String ext = System.IO.Path.GetExtension(Filename).ToLower();
			Microsoft.Win32.RegistryKey regKey = Microsoft.Win32.Registry.ClassesRoot.OpenSubKey(ext);
			if (regKey != null && regKey.GetValue("Content Type") != null)
				mimeType = regKey.GetValue("Content Type").ToString();
			return mimeType;
		}

		private void Load()
		{
			CGlobal.Dane.DoEvents();
			System.Data.DataTable adresy = dataSet1.Tables["adresy"];

			string host_smtp = CGlobal.Dane.cBase.GetProfileItem(CGlobal.Dane.ProfileId,"smtp");

			string message_title = this.MailTitle;
			string message_message = this.MailMessage;
			string message_from_mail = CGlobal.Dane.cBase.GetProfileItem(CGlobal.Dane.ProfileId,"email");

			string display_name = CGlobal.Dane.cBase.GetProfileItem(CGlobal.Dane.ProfileId,"nazwa_wyswietlana");

			string login = CGlobal.Dane.cBase.GetProfileItem(CGlobal.Dane.ProfileId,"login");
			string haslo = CGlobal.Dane.cBase.GetProfileItem(CGlobal.Dane.ProfileId,"haslo");
			string port = CGlobal.Dane.cBase.GetProfileItem(CGlobal.Dane.ProfileId,"port");
			bool smtp_auth = CGlobal.Dane.cBase.GetProfileItemBool(CGlobal.Dane.ProfileId,"smtp_auth");
			bool ssl = CGlobal.Dane.cBase.GetProfileItemBool(CGlobal.Dane.ProfileId,"ssl");

			// An empty port falls back to 25; a non-numeric port makes Convert.ToInt32 throw, and
			// Start then logs it and fires Completed with no summary.
			if (port.Length==0) port="25";

			SmtpClient Sender = new SmtpClient();
			// With ssl on, default credentials are turned off; the login/haslo credentials are set
			// in every case.
			if (ssl)
			{
				Sender.UseDefaultCredentials = false;
				Sender.EnableSsl = true;
				Sender.DeliveryMethod = SmtpDeliveryMethod.Network;
			}

			Sender.Credentials = new NetworkCredential(login,haslo);
			try
			{
			Sender.Host = host_smtp;
			}
			catch
			{
				this.ReportProgress(ProbowanoWyslac, CGlobal.Dane.cLanguage["SendingErrorNoSMTPHost"]);
			}
			Sender.Port = System.Convert.ToInt32(port);


			// This first call passes the total row count with the literal "VALUE" as message,
			// unlike later calls, which pass a 1-based position.
			this.ReportProgress(adresy.Rows.Count,"VALUE");

			for(int i=0; i<=adresy.Rows.Count-1; i++)
			{

				CGlobal.Dane.DoEvents();
				// Set before the cancel and deleted-row checks, so a cancelled or skipped row
				// still counts as attempted and the summary then reports that not all were sent.
				ProbowanoWyslac = i +1;
				if (this.CancellationPending) return;
				DataRow crow;
				crow = adresy.Rows[i];
				if (crow.RowState == DataRowState.Deleted) continue;
				CGlobal.Dane.DoEvents();

				this.InlineMailAttachments.Clear();
				string receiver_mail = crow["email"].ToString();
				this.ReportProgress(ProbowanoWyslac,string.Format(CGlobal.Dane.cLanguage["SendingTabTasksSendingTo"],receiver_mail));

				System.Net.Mail.MailMessage Message = new System.Net.Mail.MailMessage();
				Message.IsBodyHtml = this.isHtml;
				Message.Body = message_message;

				GetInlineAttachments(message_message);

				// A bad sender address is only logged; the message still goes to Send, whose
				// failure is then reported for that row.
				try
				{
					Message.From = new MailAddress(message_from_mail);
				}
				catch(Exception e1)
				{
					Log(e1.Message);
					this.ReportProgress(ProbowanoWyslac,string.Format(CGlobal.Dane.cLanguage["SendingErrorNoEmailFromAddress"]));
				}
				// Outside any try: an invalid receiver address throws out of Load and stops the
				// remaining rows.
				Message.To.Add(new MailAddress(receiver_mail));

				for (int ii=0; ii<this.MailAttachments.Count; ii++)
				{
					CGlobal.Dane.DoEvents();
					System.Net.Mail.Attachment Attachment = new System.Net.Mail.Attachment((string)this.MailAttachments[ii]);
					Message.Attachments.Add(Attachment);
				}


				for (int ii=0; ii<this.InlineMailAttachments.Count; ii++)
				{
					CGlobal.Dane.DoEvents();
					string myFilePath;
					myFilePath = ((string)this.InlineMailAttachments[ii]);
					if (File.Exists(myFilePath))
					{
						System.Net.Mail.Attachment InlineAttachment = new System.Net.Mail.Attachment(myFilePath);
						// Builds the content id from the file name with dots removed, e.g.
						// C:\img\logo.png gives "logopng@mailer", and rewrites each occurrence of
						// the full path in the body to "cid:logopng@mailer".
						string ContentID = Path.GetFileName(myFilePath).Replace(".","") + "@mailer";
						InlineAttachment.ContentId = ContentID;
						InlineAttachment.ContentDisposition.Inline = false;
						InlineAttachment.ContentDisposition.DispositionType = "attachment";
						InlineAttachment.ContentType.MediaType=GetMimeType(myFilePath);
						InlineAttachment.ContentType.Name = Path.GetFileName(myFilePath);

						Message.Attachments.Add(InlineAttachment);
						Message.Body = Message.Body.Replace(myFilePath,"cid:"+ContentID);
					}
				}


				Message.Subject = message_title;
				try
				{
					CGlobal.Dane.DoEvents();
					// Wyslanych grows only after Send returns; the message is disposed on both the
					// success and the failure path.
					Sender.Send(Message);
					Message.Dispose();
					Wyslanych++;
					this.ReportProgress(ProbowanoWyslac,CGlobal.Dane.cLanguage["SendingTabTasksSendingToOk"]);
				}
				catch(Exception e1)
				{
					CGlobal.Dane.DoEvents();
					this.ReportProgress(ProbowanoWyslac,string.Format(CGlobal.Dane.cLanguage["SendingTabTasksSendingToError"],receiver_mail));
					this.ReportProgress(ProbowanoWyslac,e1.Message);
					Message.Dispose();
					CGlobal.Dane.DoEvents();
				}
				CGlobal.Dane.DoEvents();
			}

			
		}

		/// <summary>
		/// Collects existing local files referenced by the body into InlineMailAttachments, each
		/// path once. For &lt;img tags it cuts the tag at the next '&gt;', finds "src" and takes
		/// the text between the next two double quotes, e.g. &lt;img src="C:\a.png"&gt; gives
		/// C:\a.png. For url( it takes the text up to the next ')', removes "url(" and trims
		/// trailing ) ] , . and spaces, e.g. url(C:\b.gif) gives C:\b.gif.
		/// </summary>
		private void GetInlineAttachments(string strHTMLBody)
		{
			int ipos=0;
			ipos = strHTMLBody.IndexOf("<img",ipos,StringComparison.CurrentCultureIgnoreCase);

			while (ipos>=0)
			{
				string left_part = strHTMLBody.Substring(ipos);
				// With no '>' after the tag, IndexOf gives -1, so tag_text is empty and no "src"
				// is found.
				string tag_text = left_part.Substring(0,left_part.IndexOf(">") + 1);
				int pos = 0;
				pos = tag_text.IndexOf("src",StringComparison.CurrentCultureIgnoreCase);
				if (pos>=0)
				{
					int pos_s = tag_text.IndexOf("\"",pos);
					int pos_e = tag_text.IndexOf("\"",pos_s+1);

					string myFilePath="";

					// An empty src="" yields length 0 and is skipped.
					if (pos_e - pos_s-1 > 0)
						myFilePath = tag_text.Substring(pos_s + 1,pos_e - pos_s-1);

					if (myFilePath.Length>0 && File.Exists(myFilePath))
					{
						bool bfound = false;
						for (int iii=0; iii< this.InlineMailAttachments.Count; iii++)
						{
							if (myFilePath == (string)InlineMailAttachments[iii]) bfound=true;
						}
						if (bfound==false) 	this.InlineMailAttachments.Add(myFilePath);
					}
				}
				ipos = strHTMLBody.IndexOf("<img",ipos+1,StringComparison.CurrentCultureIgnoreCase);
			}

			ipos=0;
			ipos = strHTMLBody.IndexOf("url(",ipos,StringComparison.CurrentCultureIgnoreCase);
			char[] mychars = {')',']',',','.',' '}; 
			while (ipos>=0)
			{
				string left_part = strHTMLBody.Substring(ipos);
				// With no ')' left, tag_text is empty, and File.Exists rejects it.
				string tag_text = left_part.Substring(0,left_part.IndexOf(")") + 1);
				tag_text = tag_text.Replace("url(","");
				tag_text = tag_text.TrimEnd(mychars);
				if (File.Exists(tag_text))
				{
					bool bfound = false;
					for (int iii=0; iii< this.InlineMailAttachments.Count; iii++)
					{
						if (tag_text == (string)InlineMailAttachments[iii]) bfound=true;
					}
					if (bfound==false) 	this.InlineMailAttachments.Add(tag_text);
				}
				ipos = strHTMLBody.IndexOf("url(",ipos+1,StringComparison.CurrentCultureIgnoreCase);
			}
			
		}

		/// <summary>
		/// Filters by profile_id in every case. One group id adds a single equality, several add
		/// "(p.group_id=? OR p.group_id=?)", and none leaves every address of the profile. Failures
		/// are only logged, leaving no "adresy" table, so Load later throws and Start's catch ends
		/// the run.
		/// </summary>
		private void InitializeEmails()
		{

			CGlobal.Dane.DoEvents();
			this.dataSet1 = new System.Data.DataSet();
			this.dataSet1.Clear();
			
			CSql csql = new CSql();
			
			
				try
				{
					ArrayList parametry = new ArrayList();
					csql.AddSelect("select * from adresy p");
					csql.AddWhere("p.profile_id=?");
					parametry.Add(CGlobal.Dane.ProfileId);
					if (this.GroupIds.Count==1)
					{
						csql.AddWhere("p.group_id=?");
						parametry.Add(this.GroupIds[0]);
					}
					else
						if (this.GroupIds.Count>0)
					{
						string sql_group = "";
						sql_group += "(";
						ArrayList array_etykiety = new ArrayList();
						for (int i2=0; i2<this.GroupIds.Count; i2++)
						{
							CGlobal.Dane.DoEvents();
							array_etykiety.Add("p.group_id=?");
							parametry.Add(this.GroupIds[i2]);
						}
						for (int i2=0; i2<array_etykiety.Count; i2++)
						{
							CGlobal.Dane.DoEvents();
							if (i2==array_etykiety.Count-1)
							{
								sql_group += array_etykiety[i2].ToString();
							} 
							else
							{
								sql_group +=  array_etykiety[i2].ToString() + " OR ";
							}
						}
						sql_group += ")";
						csql.AddWhere(sql_group);
					}

					OleDbCommand cmd = new OleDbCommand();
					cmd.CommandText = csql.Get();
					cmd.Connection = CGlobal.Dane.cBase.connection;
					// OleDb binds "?" placeholders by position, so values are added in the same
					// order the conditions were appended.
					for (int i2=0; i2<parametry.Count; i2++)
					{
						cmd.Parameters.AddWithValue("?", parametry[i2]);
					}
					OleDbDataAdapter ad = new OleDbDataAdapter();
					ad.SelectCommand = cmd;
					ad.Fill(dataSet1, "adresy");
					// Sets the "id" column of the filled table as its primary key.
					System.Data.DataColumn[] PrimaryKeyColumn = new System.Data.DataColumn[1];
					PrimaryKeyColumn[0] = dataSet1.Tables[0].Columns["id"];
					dataSet1.Tables[0].PrimaryKey = PrimaryKeyColumn;
				}
				catch(Exception e)
				{
					Log(e.ToString());
				}
			
		}

		public void Start(object cKolejkaInfo)
		{

			this.isBusy = true;
			this.Wyslanych = 0;
			this.CancellationPending = false;
			CGlobal.Dane.DoEvents();
			// Runs outside the try; it catches and logs its own errors.
			this.InitializeEmails();

			try
			{
				Load();
			}
			catch(Exception e)
			{
				Log(e.ToString());
				this.isBusy = false;
				this.Completed();
				return;
			}

			// Reports the all-sent status only when every attempted row was sent and at least one
			// was attempted, e.g. 5 of 5. Otherwise, e.g. 4 of 5 or 0 attempts, the not-all-sent
			// text gets Wyslanych as {0} and ProbowanoWyslac as {1}.
			if (this.ProbowanoWyslac == this.Wyslanych && this.ProbowanoWyslac > 0)
			{
				this.ReportProgress(this.ProbowanoWyslac,CGlobal.Dane.cLanguage["SendingStatusAllSend"]);
			}
			else
			{
				this.ReportProgress(this.ProbowanoWyslac,string.Format(CGlobal.Dane.cLanguage["SendingStatusNotAllSend"],this.Wyslanych,this.ProbowanoWyslac));
			}

			this.isBusy = false;
			this.Completed();
		}

		/// <summary>
		/// Reports the text with progress 0 and, in DebugMode, also shows it in a message box.
		/// </summary>
		private void Log(string text)
		{
			this.ReportProgress(0,text);
			if (CGlobal.Dane.DebugMode) System.Windows.Forms.MessageBox.Show(text);
		}
	}
}
