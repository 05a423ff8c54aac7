/*
 * Console example that builds the container, signs a user in from the command-line arguments, asks
 * the configuration provider for that user's branch and prints it inside a Change scope. SignIn
 * must run before the provider is asked, because the user is read from Thread.CurrentPrincipal.
 * The tests reuse Start and SignIn.
 */
using System;
using System.IO;
using System.Security.Claims;
using System.Threading;
using System.Threading.Tasks;
using EvviRel.BranchAuthority.Abstractions;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Volo.Abp;

namespace EvviRel.BranchAuthority.Example
{
    public static class Program
    {
        public static async Task Main(string[] args)
        {
            var serviceProvider = Start();
            // At least a user name and a user id are required, and fewer than two arguments
            // throws. A third argument becomes the BranchId claim.
            SignIn(args[0], args[1], args.Length > 2 ? args[2] : null);

            try
            {
                var branch = await serviceProvider.GetRequiredService<IBranchAuthorityConfigurationProvider>().GetAsync();
                var currentBranch = serviceProvider.GetRequiredService<ICurrentAuthorityBranch>();
                // A null branch gives Change(null, null). Disposing the handle puts back the
                // branch that was current before.
                using (currentBranch.Change(branch?.Id, branch?.Name))
                {
                    Console.WriteLine($"Current branch: {currentBranch.Name} ({currentBranch.Id})");
                }
            }
            catch (BusinessException ex)
            {
                // A refusal surfaces as BusinessException, and only its code is printed.
                Console.WriteLine($"Refused: {ex.Code}");
            }
        }

        public static IServiceProvider Start(Action<IServiceCollection>? configure = null)
        {
            var services = new ServiceCollection();
            services.AddSingleton<IConfiguration>(new ConfigurationBuilder().AddJsonFile(Path.Combine(AppContext.BaseDirectory, "appsettings.json")).Build());
            // The callback runs before the module registers its services, so callers can add
            // services or options first.
            configure?.Invoke(services);
            services.AddApplication<EvviRelBranchAuthorityModule>();
            return services.BuildServiceProvider();
        }

        public static void SignIn(string userName, string userId, string? branchId = null)
        {
            var identity = new ClaimsIdentity(new[] { new Claim(ClaimTypes.Name, userName), new Claim(ClaimTypes.NameIdentifier, userId) }, "example");
            if (branchId != null)
            {
                identity.AddClaim(new Claim("BranchId", branchId));
            }

            Thread.CurrentPrincipal = new ClaimsPrincipal(identity);
        }
    }
}
