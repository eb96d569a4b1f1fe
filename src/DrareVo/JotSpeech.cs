using System;
using System.Speech.Recognition;

namespace DrareVo
{
    /// <summary>Speech recognition of the phrases a form answers to, heard from the default audio device.</summary>
    internal class JotSpeech : SpeechRecognitionEngine
    {
        public enum GrammarType
        {
            Confirm
        }

        private const string YES = "Computer Yes";
        private const string NO = "Computer No";

        /// <summary>Load the grammar's phrases and listen to the default audio device (throws without one).</summary>
        public JotSpeech(GrammarType aGrammarType)
        {
            if (aGrammarType == GrammarType.Confirm) { LoadGrammar(new Grammar(new GrammarBuilder(new Choices(YES, NO)))); }
            SetInputToDefaultAudioDevice();
            IsAvailable = true;
        }

        public bool IsAvailable { get; private set; }

        public bool MatchYes(SpeechRecognizedEventArgs e)
        {
            return e.Result.Text == YES;
        }

        public bool MatchNo(SpeechRecognizedEventArgs e)
        {
            return e.Result.Text == NO;
        }
    }
}
