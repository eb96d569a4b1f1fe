using System;
using System.Speech.Recognition;

namespace DrareVo
{
	/// <summary>This class provides confirm (Yes No) prompting (with Speech Recognision) for JOT</summary>
	public class JotFormConfirmSpeech : JotFormConfirm
	{
		/// <summary>Form Title</summary>
		private const string TITLE = "DrareVo - Confirm";
		private System.ComponentModel.IContainer components = null;
		private JotSpeech jotSpeech;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			if (disposing && jotSpeech != null)
			{
				jotSpeech.Dispose();
			}
			base.Dispose(disposing);
		}

#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.SuspendLayout();
			// 
			// JotFormConfirmSpeech
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(317, 150);
			this.Name = "JotFormConfirmSpeech";
			this.ResumeLayout(false);

		}
#endregion

		/// <summary>Constructor - creates and starts JOT Speech Recognition</summary>
		public JotFormConfirmSpeech()
		{
			// Any exception here leaves the plain title and the designer's button texts.
			try
			{
				// Construct the JOT Speech object
				jotSpeech = new JotSpeech(JotSpeech.GrammarType.Confirm);

				// Check for 'Speech Available'
				if (jotSpeech != null  &&  jotSpeech.IsAvailable)
				{
					jotSpeech.RecognizeAsync(RecognizeMode.Multiple);
					jotSpeech.SpeechRecognized += new EventHandler<SpeechRecognizedEventArgs>(jotSpeech_SpeechRecognized);
				}

				// Set Title (showing Speech Enabled)
				this.Text = string.Format("{0} {1}", TITLE, @"(Speech)");
				Title(this.Text);

				// This runs even when IsAvailable is false, so these texts alone do not show that
				// recognition is running.
				buttonYes.Text = "Computer Yes";
				buttonNo.Text = "Computer No";
			}
			catch // Set form default title - Speech disabled 
			{
				this.Text = TITLE;
				Title(this.Text);
			}
		}

		/// <summary>Handle speech recognition event - call appropriate event</summary>
		/// <param name="sender">Not used</param>
		/// <param name="e">Speech Recognised Event</param>
		private void jotSpeech_SpeechRecognized(object sender, SpeechRecognizedEventArgs e)
		{
			try
			{
				// Stop listening before acting so that no second phrase is handled while a button
				// handler runs. Recognition restarts only when neither word matched.
				jotSpeech.RecognizeAsyncCancel();

				// No is tested before Yes, so a result that matches both counts as No.
				if (jotSpeech.MatchNo(e))
					buttonNo_Click(sender, e);
				else if (jotSpeech.MatchYes(e))
					buttonYes_Click(sender, e);
				else
					jotSpeech.RecognizeAsync(RecognizeMode.Multiple);
			}
			catch {}
		}
	}
}
