// Stand-in for System.Speech.Synthesis (System.Speech.dll, Windows only) with only the member the program
// calls. Speak hands the text to espeak-ng: written as the next numbered .wav (1.wav, 2.wav, ...) into the
// folder SPEECH_OUT names, else spoken aloud.

using System;
using System.Diagnostics;
using System.IO;

namespace System.Speech.Synthesis
{
    internal class SpeechSynthesizer
    {
        public void Speak(string aText)
        {
            string folder = Environment.GetEnvironmentVariable("SPEECH_OUT");
            string arguments = "--stdin";
            if (!string.IsNullOrEmpty(folder))
            {
                arguments = string.Format("{0} -w \"{1}\"", arguments, Path.Combine(folder, string.Format("{0}.wav", Directory.GetFiles(folder, "*.wav").Length + 1)));
            }

            using (Process espeak = Process.Start(new ProcessStartInfo("espeak-ng", arguments) { UseShellExecute = false, RedirectStandardInput = true }))
            {
                espeak.StandardInput.Write(aText);
                espeak.StandardInput.Close();
                espeak.WaitForExit();
            }
        }
    }
}
