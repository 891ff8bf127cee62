// The start: does the phone's part, points the app at the server named by the first argument, starts the
// app and prints the page that opened.
using System;
using FormsPlatform;
using Synolin;
using Synolin.Constants;
using Synolin.Services;

var server = (args.Length > 0 ? args[0] : "http://127.0.0.1:5080").TrimEnd('/');
Api.BaseAddress = server + "/api";
GoogleApiService.BaseAddress = server + "/youtube/v3";

Phone.Launch(() => new App());
Console.WriteLine($"Opened {Phone.CurrentPage.GetType().Name}");
