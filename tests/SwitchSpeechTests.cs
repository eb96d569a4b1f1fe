using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Speech.Recognition;
using System.Threading;
using System.Windows.Forms;
using DrareVo;
using Xunit;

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
        form = new FormMain();
        form.Show();
        Call("FormMain_Activated", form, EventArgs.Empty);  // no window manager under Xvfb to activate it
        Pump(() => Leds().LastOrDefault() == "Set on, Haul on");
    }

    public void Dispose()
    {
        if (!form.IsDisposed) { form.Close(); }
        Application.RemoveMessageFilter((IMessageFilter)Field("switchSet"));  // one FormMain per program; many here
        Application.RemoveMessageFilter((IMessageFilter)Field("switchHaul"));
        foreach (string name in new[] { "DELCOM_LEDS", "ITRAC_DIR", "SPEECH_OUT", "SPEECH_IN" }) { Environment.SetEnvironmentVariable(name, null); }
    }

    [Fact]
    public void LedsFlashWhileSendingThenShowFailureOrSuccess()
    {
        Call("stringSet");  // no GPS fix: fails
        Pump(() => Leds().Last() == "Set flash, Haul flash");
        File.WriteAllText(Path.Combine(dir, "itrac", "gps"), "49.45 -123.30 8");
        Call("stringHaul");
        Pump(() => Leds().Last() == "Set on, Haul on");
        form.Close();
        Assert.Equal(new[] { "Set on, Haul on", "Set flash, Haul off", "Set flash, Haul flash", "Set off, Haul flash", "Set on, Haul on", "Set off, Haul off" },
            Leds().Where((line, i) => i % 2 == 1));  // each change sets both LEDs: 2 lines
    }

    [Fact]
    public void SwitchCtrlF5RecordsSetStringWithoutConfirm()
    {
        File.WriteAllText(Path.Combine(dir, "itrac", "gps"), "49.45 -123.30 8");
        IntPtr display = XOpenDisplay(IntPtr.Zero);
        uint ctrl = XKeysymToKeycode(display, (IntPtr)0xffe3);
        XSetInputFocus(display, form.Handle, 2, IntPtr.Zero);
        XTestFakeKeyEvent(display, ctrl, true, 0);  // the switch holds Ctrl ...
        XFlush(display);
        Pump(() => Control.ModifierKeys == Keys.Control);
        // ... and presses F5: the key-down as the message loop hands it to the registered filter (Mono's list)
        Assert.Contains(Field("switchSet"), ((ArrayList)typeof(Application).GetField("message_filters", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null)).Cast<object>());
        Message f5 = Message.Create(form.Handle, 0x0100, (IntPtr)Keys.F5, IntPtr.Zero);
        Assert.True(((IMessageFilter)Field("switchSet")).PreFilterMessage(ref f5));
        XTestFakeKeyEvent(display, ctrl, false, 0);
        XFlush(display);
        JotDbLogSet sets = (JotDbLogSet)Field("jotDbLogSet");
        Pump(() => sets.Get("").Rows.Count == 1 && Leds().Last() == "Set on, Haul on");
        Assert.Contains("Set flash, Haul off", Leds());
        Assert.Equal(1, sets.Get("").Rows.Count);
    }

    [Fact]
    public void SpeechOnSpeaksEveryStatusMessageUntilTurnedOff()
    {
        Call("menuFileSpeech_Click", null, EventArgs.Empty);
        Assert.EndsWith("(Speech)", form.Text);
        Call("menuStatus_SetText", "Added Set string 1");
        Call("menuFileSpeech_Click", null, EventArgs.Empty);
        Call("menuStatus_SetText", "Added Haul string 2");
        string[] said = Directory.GetFiles(Path.Combine(dir, "speech"));
        Assert.Equal(Path.Combine(dir, "speech", "1.wav"), Assert.Single(said));
        Assert.True(new FileInfo(said[0]).Length > 10000);
    }

    [Fact]
    public void SpeechOnConfirmAnswersBySaying()
    {
        Call("menuFileSpeech_Click", null, EventArgs.Empty);
        Assert.False(Confirm("Computer No"));
        Assert.True(Confirm("Computer Yes"));
    }

    [Fact]
    public void JotSpeechMatchesOnlyItsOwnPhrase()
    {
        JotSpeech speech = new JotSpeech(JotSpeech.GrammarType.Confirm);
        Assert.True(speech.IsAvailable);
        Assert.True(speech.MatchYes(new SpeechRecognizedEventArgs("Computer Yes")));
        Assert.False(speech.MatchYes(new SpeechRecognizedEventArgs("Computer No")));
        Assert.False(speech.MatchNo(new SpeechRecognizedEventArgs("Computer Yes")));
        Assert.False(speech.MatchYes(new SpeechRecognizedEventArgs("Yes")));
        Environment.SetEnvironmentVariable("SPEECH_IN", null);  // no microphone
        Assert.Throws<InvalidOperationException>(() => new JotSpeech(JotSpeech.GrammarType.Confirm));
    }

    // Says aPhrase a second after isConfirm opens its dialog; a dialog still open after 10 s is closed (No).
    private bool Confirm(string aPhrase)
    {
        new Thread(() => { Thread.Sleep(1000); File.AppendAllText(Path.Combine(dir, "heard"), aPhrase + "\n"); }).Start();
        using (System.Windows.Forms.Timer unanswered = new System.Windows.Forms.Timer { Interval = 10000 })
        {
            unanswered.Tick += (sender, e) => Application.OpenForms.OfType<JotFormConfirm>().ToList().ForEach(confirm => confirm.Close());
            unanswered.Start();
            return (bool)Call("isConfirm", "Send?");
        }
    }

    private string[] Leds()
    {
        return File.Exists(Path.Combine(dir, "leds")) ? File.ReadAllLines(Path.Combine(dir, "leds")) : new string[0];
    }

    private object Call(string aName, params object[] aArgs)
    {
        return typeof(FormMain).GetMethod(aName, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, aArgs);
    }

    private object Field(string aName)
    {
        return typeof(FormMain).GetField(aName, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
    }

    private static void Pump(Func<bool> aDone)
    {
        for (int i = 0; i < 600 && !aDone(); i++) { Application.DoEvents(); Thread.Sleep(50); }
    }

    [DllImport("libX11.so.6")] private static extern IntPtr XOpenDisplay(IntPtr aName);
    [DllImport("libX11.so.6")] private static extern int XSetInputFocus(IntPtr aDisplay, IntPtr aWindow, int aRevert, IntPtr aTime);
    [DllImport("libX11.so.6")] private static extern byte XKeysymToKeycode(IntPtr aDisplay, IntPtr aKeysym);
    [DllImport("libX11.so.6")] private static extern int XFlush(IntPtr aDisplay);
    [DllImport("libXtst.so.6")] private static extern int XTestFakeKeyEvent(IntPtr aDisplay, uint aKeycode, bool aDown, ulong aDelay);
}
