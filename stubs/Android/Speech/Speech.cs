// Stand-in for Android.Speech and Android.Speech.Tts (speech recognition and text to speech). The
// app only names these namespaces (SoftKeyboardScreen); nothing in them is called, so each holds
// just the entry point of its API (the intent actions), with no recogniser or voice behind it.
namespace Android.Speech
{
	public static class RecognizerIntent
	{
		public const string ActionRecognizeSpeech = "android.speech.action.RECOGNIZE_SPEECH";
	}
}

namespace Android.Speech.Tts
{
	public class TextToSpeech : Java.Lang.Object
	{
		public static class Engine
		{
			public const string ActionCheckTtsData = "android.speech.tts.engine.CHECK_TTS_DATA";
		}
	}
}
