/*
 * Runs a bridge for one web service named "example" and answers its traffic by printing it,
 * sending each received message straight back. It then feeds host events in from the console: one
 * signed-in event, then one theme change per typed line, until an empty line or the end of input
 * stops the bridge.
 */
using System;

using AddinNETFramework.Events;
using WebAppBridge.Data;
using WebAppBridge.Messaging;

namespace WebAppBridge.Example
{
    /// <summary>
    /// Plays the add-in's part: hosts the web app in WEBROOT, prints what it sends,
    /// echoes its messages and raises the host's events.
    /// </summary>
    internal class Program : IMessageHandler
    {
        private IMessageDispatcher? messageDispatcher;

        public void OnConnectionReady()
        {
            Console.WriteLine("Connection ready");
        }

        public void OnMessageReceived(IMessage message)
        {
            Console.WriteLine($"Message: {Json.Serialize(message)}");
            // The dispatcher is assigned in Main before Start is called, so the null-forgiving
            // operator relies on that order.
            messageDispatcher!.Send(message);
        }

        public void OnCommand(string commandId, string args)
        {
            Console.WriteLine($"Command {commandId}: {args}");
        }

        private static void Main(string[] args)
        {
            var program = new Program();
            var bridge = new AppBridge(args[0], args[1]);
            program.messageDispatcher = bridge.RegisterWebService("example", program);
            bridge.Start();
            Console.WriteLine(bridge.GetAppUrl("example"));

            var eventManager = new EventManager();
            eventManager.Dispatch(program, new AuthChangeEvent { IsSignedIn = true });

            string? theme;
            // ReadLine returns null at the end of input, which ends the loop just as an empty line
            // does.
            while (!string.IsNullOrEmpty(theme = Console.ReadLine()))
            {
                eventManager.Dispatch(program, new ThemeChangeEvent { Theme = theme });
            }

            bridge.Stop();
        }
    }
}
