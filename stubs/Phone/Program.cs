// Stands in for an Android phone: starts the head's MainActivity as Android does and takes the
// finger's commands from standard input (tap N, type N TEXT, pick N, ok, menu, back, quit).
using System;

Android.Phone.Run(new QUAVIVIA.Droid.MainActivity(), Console.In, Console.Out);
