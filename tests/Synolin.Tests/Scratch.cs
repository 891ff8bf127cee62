using System; using System.Linq; using FormsPlatform; using Xamarin.Forms; using Xunit; using static Synolin.Tests.Driver;
namespace Synolin.Tests { public class Scratch { [Fact] public void Probe() {
  using var server = new TestServer(); Launch(server);
  var b = On<Button>().First(x => x.Text == "Login");
  Console.WriteLine($"enabled={b.IsEnabled} ctx={b.BindingContext?.GetType().Name} cmd={b.Command} page={Phone.CurrentPage.BindingContext}");
  var vm = (Synolin.ViewModels.LoginPageViewModel)Phone.CurrentPage.BindingContext; Console.WriteLine($"canlogin={vm.CanLogin} cmdcan={vm.LoginCommand.CanExecute(null)}");
}}}
