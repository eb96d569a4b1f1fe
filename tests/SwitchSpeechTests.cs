/*
 * Exercises the Set/Haul switch's LEDs, its Ctrl hot key and the speech features through
 * FormMain's private handlers. Each device is redirected by environment variables into a fresh
 * temp folder: LED states are appended to leds, the unit reads itrac/gps, spoken output lands as
 * wav files in speech, and lines appended to heard are taken as recognized phrases. The
 * constructor activates the form and waits for both LEDs on before any test runs. Dispose closes
 * the form only if a test has not already done so.
 */
using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Speech.Recognition;
using System.Windows.Forms;
using DrareVo;
using Xunit;
using static TestForm;

// Issue 6: the Set/Haul switch's LEDs and hot keys, speech, through FormMain's own calls.
public class SwitchSpeechTests : IDisposable
{
    private readonly string dir = Path.Combine(Path.GetTempPath(), "DrareVo.Switch." + Guid.NewGuid().ToString("N"));
    private readonly FormMain form;

    public SwitchSpeechTests()
    {
        TestDb.Fresh();
        Directory.CreateDirectory(Path.Combine(dir, "itrac"));
        Directory.CreateDirectory(Path.Combine(dir, "speech"));
        Environment.SetEnvironmentVariable("DELCOM_LEDS", Path.Combine(dir, "leds"));
        Environment.SetEnvironmentVariable("ITRAC_DIR", Path.Combine(dir, "itrac"));
        Environment.SetEnvironmentVariable("SPEECH_OUT", Path.Combine(dir, "speech"));
        Environment.SetEnvironmentVariable("SPEECH_IN", Path.Combine(dir, "heard"));
        form = TestForm.Show();
        Call(form, "FormMain_Activated", form, EventArgs.Empty);  // no window manager under Xvfb to activate it
        // Tests begin only after the leds file shows both LEDs on.
        Pump(() => Leds().LastOrDefault() == "Set on, Haul on");
    }

    public void Dispose()
    {
        if (!form.IsDisposed) { Pump(() => Idle(form)); TestForm.Close(form); }  // the tests wait for Idle; this is for a failed one
        foreach (string name in new[] { "DELCOM_LEDS", "ITRAC_DIR", "SPEECH_OUT", "SPEECH_IN" }) { Environment.SetEnvironmentVariable(name, null); }
    }

    [Fact]
    public void LedsFlashWhileSendingThenShowFailureOrSuccess()
    {
        // The itrac folder has no gps file yet, so this Set string fails and ends with both LEDs
        // flashing.
        Call(form, "stringSet");  // no GPS fix: fails
        Pump(() => Leds().Last() == "Set flash, Haul flash" && Idle(form));
        // With a fix present, the Haul string succeeds and both LEDs return to on.
        File.WriteAllText(Path.Combine(dir, "itrac", "gps"), "49.45 -123.30 8");
        Call(form, "stringHaul");
        Pump(() => Leds().Last() == "Set on, Haul on" && Idle(form));
        // Closing turns both LEDs off, the last expected state.
        TestForm.Close(form);
        // Sequence: both on at start, Set flashing alone while sending, both flashing on failure,
        // Haul flashing alone while sending, both on after success, both off on close.
        Assert.Equal(new[] { "Set on, Haul on", "Set flash, Haul off", "Set flash, Haul flash", "Set off, Haul flash", "Set on, Haul on", "Set off, Haul off" },
            Leds().Where((line, i) => i % 2 == 1));  // each change sets both LEDs: 2 lines
    }

    [Fact]
    public void SwitchCtrlF5RecordsSetStringWithoutConfirm()
    {
        File.WriteAllText(Path.Combine(dir, "itrac", "gps"), "49.45 -123.30 8");
        IntPtr display = XOpenDisplay(IntPtr.Zero);
        // 0xffe3 is the X keysym for left Control; holding it makes Control.ModifierKeys report
        // Ctrl.
        uint ctrl = XKeysymToKeycode(display, (IntPtr)0xffe3);
        // Focus moves to the form's window so the faked key goes to it.
        XSetInputFocus(display, form.Handle, 2, IntPtr.Zero);
        XTestFakeKeyEvent(display, ctrl, true, 0);  // the switch holds Ctrl ...
        XFlush(display);
        Pump(() => Control.ModifierKeys == Keys.Control);
        // ... and presses F5: the key-down as the message loop hands it to the registered filter (Mono's list)
        Assert.Contains(Get<object>(form, "switchSet"), ((ArrayList)typeof(Application).GetField("message_filters", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null)).Cast<object>());
        // 0x0100 is WM_KEYDOWN. With Ctrl held, the filter claims it by returning true and starts
        // a Set string with no confirm.
        Message f5 = Message.Create(form.Handle, 0x0100, (IntPtr)Keys.F5, IntPtr.Zero);
        Assert.True(Get<IMessageFilter>(form, "switchSet").PreFilterMessage(ref f5));
        XTestFakeKeyEvent(display, ctrl, false, 0);
        XFlush(display);
        Pump(() => Leds().Last() == "Set on, Haul on" && Idle(form));  // the reader thread inserted through FormMain's jotDbLogSet
        Assert.Contains("Set flash, Haul off", Leds());
        // Exactly one Set row shows the string was recorded once.
        Assert.Equal(1, new JotDbLogSet().Get("").Rows.Count);
    }

    [Fact]
    public void SpeechOnSpeaksEveryStatusMessageUntilTurnedOff()
    {
        // The first call turns speech on and marks the title; the second turns it off, so only the
        // first status is spoken.
        Call(form, "menuFileSpeech_Click", null, EventArgs.Empty);
        Assert.EndsWith("(Speech)", form.Text);
        Call(form, "menuStatus_SetText", "Added Set string 1");
        Call(form, "menuFileSpeech_Click", null, EventArgs.Empty);
        Call(form, "menuStatus_SetText", "Added Haul string 2");
        string[] said = Directory.GetFiles(Path.Combine(dir, "speech"));
        // Spoken files are numbered from 1, one per status spoken.
        Assert.Equal(Path.Combine(dir, "speech", "1.wav"), Assert.Single(said));
        // More than 10000 bytes rules out an empty or header-only file.
        Assert.True(new FileInfo(said[0]).Length > 10000);
    }

    [Fact]
    public void SpeechOnConfirmAnswersBySaying()
    {
        Call(form, "menuFileSpeech_Click", null, EventArgs.Empty);
        // No gives false and Yes gives true, each heard while the dialog is open.
        Assert.False(Confirm("Computer No"));
        Assert.True(Confirm("Computer Yes"));

        // answered by button: the confirm's recognizer stops listening with it
        JotSpeech speech = null;
        // This time the No button answers, and the dialog's JotSpeech is kept for the check after
        // it closes.
        Answer<JotFormConfirm>(d => { speech = Get<JotSpeech>(d, "jotSpeech"); Get<Button>(d, "buttonNo").PerformClick(); });
        Assert.False((bool)Call(form, "isConfirm", "Send?"));
        bool heard = false;
        speech.SpeechRecognized += (s, e) => heard = true;
        File.AppendAllText(Path.Combine(dir, "heard"), "Computer Yes\n");
        // A phrase arriving after the dialog closed must not raise SpeechRecognized within 20
        // pumps, about one second.
        Assert.False(Pump(() => heard, 20));
    }

    [Fact]
    public void JotSpeechMatchesOnlyItsOwnPhrase()
    {
        // The Confirm grammar matches only full phrases with the Computer prefix; a bare Yes does
        // not match.
        JotSpeech speech = new JotSpeech(JotSpeech.GrammarType.Confirm);
        Assert.True(speech.IsAvailable);
        Assert.True(speech.MatchYes(new SpeechRecognizedEventArgs("Computer Yes")));
        Assert.False(speech.MatchYes(new SpeechRecognizedEventArgs("Computer No")));
        Assert.False(speech.MatchNo(new SpeechRecognizedEventArgs("Computer Yes")));
        Assert.False(speech.MatchYes(new SpeechRecognizedEventArgs("Yes")));
        Environment.SetEnvironmentVariable("SPEECH_IN", null);  // no microphone
        // Without SPEECH_IN the constructor throws rather than returning an unavailable
        // recognizer.
        Assert.Throws<InvalidOperationException>(() => new JotSpeech(JotSpeech.GrammarType.Confirm));
    }

    // Says aPhrase once isConfirm's dialog shows (it listens from its start); one still open 5 s later is closed (No).
    private bool Confirm(string aPhrase)
    {
        // Armed before isConfirm, since isConfirm returns only once its modal dialog has closed.
        Answer<JotFormConfirm>(d => File.AppendAllText(Path.Combine(dir, "heard"), aPhrase + "\n"));
        return (bool)Call(form, "isConfirm", "Send?");
    }

    // Read sharing the file: in Mono the iTrac reader thread's append fails while it is open with FileShare.Read.
    private string[] Leds()
    {
        string file = Path.Combine(dir, "leds");
        // No file yet means no LED change has been written.
        if (!File.Exists(file)) { return new string[0]; }
        using (StreamReader reader = new StreamReader(new FileStream(file, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
        {
            // Lines are split on newline with empties dropped, so a trailing newline adds no
            // entry.
            return reader.ReadToEnd().Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries);
        }
    }

    /// <summary>
    /// X11 and XTest calls used by the Ctrl+F5 test to hold Ctrl on the display.
    /// </summary>
    [DllImport("libX11.so.6")] private static extern IntPtr XOpenDisplay(IntPtr aName);
    [DllImport("libX11.so.6")] private static extern int XSetInputFocus(IntPtr aDisplay, IntPtr aWindow, int aRevert, IntPtr aTime);
    [DllImport("libX11.so.6")] private static extern byte XKeysymToKeycode(IntPtr aDisplay, IntPtr aKeysym);
    [DllImport("libX11.so.6")] private static extern int XFlush(IntPtr aDisplay);
    [DllImport("libXtst.so.6")] private static extern int XTestFakeKeyEvent(IntPtr aDisplay, uint aKeycode, bool aDown, ulong aDelay);
}
