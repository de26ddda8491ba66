// Stand-in for the vault web service: start it with
// dotnet run --project stubs/VaultService -- --urls http://127.0.0.1:5080
WeltaVik.Stubs.VaultService.VaultServiceApp.Build(args).Run();
