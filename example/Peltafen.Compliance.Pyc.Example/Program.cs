/*
 * Seeds a tenant and three users on first run, then serves IPycAppService calls from standard
 * input, one per line: tenant id, user id, method name and a JSON array of arguments. Each call
 * runs in a session scoped to that tenant and user, and prints the JSON result, "ok" for a plain
 * Task, or "error:" with the message.
 */
using System.Text.Json;
using Abp.EntityFrameworkCore;
using Abp.Runtime.Session;
using Abp.Zero;
using Peltafen.Compliance.Authorization.Users;
using Peltafen.Compliance.MultiTenancy;
using Peltafen.Compliance.Pyc.Application.Shared;
using Peltafen.Compliance.Pyc.Example;

using var bootstrapper = AbpBootstrapper.Create<ExampleModule>();
bootstrapper.Initialize();
var iocManager = bootstrapper.IocManager;

var dbContext = iocManager.Resolve<AbpDbContext>();
if (!dbContext.Set<Tenant>().Any())
{
    dbContext.Add(new Tenant { Name = "Default" });
    foreach (var permission in new[] { "PycModule.Administrator", "PycModule.Reader", "PycModule.Reader" })
    {
        dbContext.Add(new User
        {
            TenantId = 1,
            Permissions = new[] { "PycModule", permission }.Select(x => new UserPermissionSetting { Name = x, IsGranted = true }).ToList()
        });
    }

    dbContext.SaveChanges();
}

var jsonOptions = new JsonSerializerOptions(JsonSerializerDefaults.Web);
string line;
while ((line = Console.ReadLine()) != null)
{
    // Splits into at most four parts, so spaces inside the JSON stay in the last part.
    var parts = line.Split(' ', 4);
    try
    {
        using (iocManager.Resolve<IAbpSession>().Use(int.Parse(parts[0]), long.Parse(parts[1])))
        {
            var method = typeof(IPycAppService).GetMethod(parts[2]);
            var arguments = JsonSerializer.Deserialize<JsonElement[]>(parts[3]);
            // Arguments are matched to parameters by position; an array that is too short throws,
            // and the catch below reports it.
            var parameters = method.GetParameters().Select((parameter, i) => arguments[i].Deserialize(parameter.ParameterType, jsonOptions)).ToArray();
            var task = (Task)method.Invoke(iocManager.Resolve<IPycAppService>(), parameters);
            await task;
            Console.WriteLine(method.ReturnType.IsGenericType ? JsonSerializer.Serialize(method.ReturnType.GetProperty("Result").GetValue(task), jsonOptions) : "ok");
        }
    }
    catch (Exception exception)
    {
        Console.WriteLine("error: " + exception.Message.ReplaceLineEndings(" "));
    }
}
