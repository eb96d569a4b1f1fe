// Stand-in for System.Speech.Recognition (System.Speech.dll, Windows only) with only the members the
// program calls. The default audio device is the file SPEECH_IN names: each line appended to it while
// recognizing is heard as said and raises SpeechRecognized when it is a loaded phrase. With SPEECH_IN
// unset there is no microphone and SetInputToDefaultAudioDevice throws, as the real one does.

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Text;
using System.Threading;

namespace System.Speech.Recognition
{
    internal enum RecognizeMode
    {
        Multiple = 1
    }

    internal class Choices
    {
        internal string[] phrases;

        public Choices(params string[] aPhrases)
        {
            phrases = aPhrases;
        }
    }

    internal class GrammarBuilder
    {
        internal string[] phrases;

        public GrammarBuilder(Choices aChoices)
        {
            phrases = aChoices.phrases;
        }
    }

    internal class Grammar
    {
        internal string[] phrases;

        public Grammar(GrammarBuilder aBuilder)
        {
            phrases = aBuilder.phrases;
        }
    }

    internal class RecognitionResult
    {
        internal RecognitionResult(string aText)
        {
            Text = aText;
        }

        public string Text { get; private set; }
    }

    internal class SpeechRecognizedEventArgs : EventArgs
    {
        internal SpeechRecognizedEventArgs(string aText)
        {
            Result = new RecognitionResult(aText);
        }

        public RecognitionResult Result { get; private set; }
    }

    internal class SpeechRecognitionEngine : IDisposable
    {
        private List<string> phrases = new List<string>();
        private string input;
        private long position;
        private Timer listener;
        private AsyncOperation operation;

        public event EventHandler<SpeechRecognizedEventArgs> SpeechRecognized;

        public void LoadGrammar(Grammar aGrammar)
        {
            phrases.AddRange(aGrammar.phrases);
        }

        public void SetInputToDefaultAudioDevice()
        {
            input = Environment.GetEnvironmentVariable("SPEECH_IN");
            if (string.IsNullOrEmpty(input)) { throw new InvalidOperationException("Cannot find the requested data item, such as a data key or value."); }
            position = File.Exists(input) ? new FileInfo(input).Length : 0;
        }

        /// <summary>Listen (every 200 ms) until RecognizeAsyncCancel; SpeechRecognized is raised in the caller's context.</summary>
        public void RecognizeAsync(RecognizeMode aMode)
        {
            // aMode is not read: the stub keeps listening until RecognizeAsyncCancel whatever the
            // mode. In System.Speech, RecognizeMode.Single ends recognition after the first
            // result.
            operation = AsyncOperationManager.CreateOperation(null);
            listener = new Timer(listen, operation, 200, 200);
        }

        public void RecognizeAsyncCancel()
        {
            listener.Dispose();
            operation = null;
        }

        /// <summary>Stops listening for good.</summary>
        public void Dispose()
        {
            if (listener != null) { RecognizeAsyncCancel(); }
        }

        private void listen(object aOperation)
        {
            byte[] heard = new byte[0];
            lock (phrases)
            {
                if (File.Exists(input))
                {
                    using (FileStream stream = new FileStream(input, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                    {
                        stream.Position = position;
                        heard = new byte[stream.Length - position];
                        stream.Read(heard, 0, heard.Length);
                    }
                }
                int end = Array.LastIndexOf(heard, (byte)'\n') + 1;
                position += end;
                Array.Resize(ref heard, end);
            }

            foreach (string line in Encoding.UTF8.GetString(heard).Split('\n'))
            {
                // A line counts only when, trimmed, it equals a loaded phrase character for
                // character, case included. The real engine matches spoken audio against the
                // grammar instead.
                if (phrases.Contains(line.Trim()))
                {
                    ((AsyncOperation)aOperation).Post(recognized, new object[] { aOperation, line.Trim() });
                }
            }
        }

        private void recognized(object aState)
        {
            object[] state = (object[])aState;
            if (state[0] == operation) { SpeechRecognized?.Invoke(this, new SpeechRecognizedEventArgs((string)state[1])); }
        }
    }
}
