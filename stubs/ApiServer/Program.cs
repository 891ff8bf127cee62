// Stand-in for the app's REST server and the YouTube Data API: see ApiHost.
ApiServer.ApiHost.Build(args).Run();
