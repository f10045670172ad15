// Stand-in for the reports server (see ReportsServer).
Dravotra.Reports.Stubs.Server.ReportsServer.Create(args).Run();
