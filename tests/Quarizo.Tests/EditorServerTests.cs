/*
 * Drives IndicatorEditor's Controller and NetworkMirController against a ControllerStandIn started
 * with https. It is reached through a ServerInfo holding localhost and the HttpsPort.
 * EditorTests.Watch records the Controller callbacks, so a test can check both the return values
 * and the exact sequence of callbacks. The last test checks that HTTP errors and connection
 * failures both surface as MirControllerException.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using IndicatorEditor;
using Quarizo.Model;
using Xunit;

namespace Quarizo.Tests
{
    /// <summary>
    /// The editor's server jobs, through Controller and NetworkMirController, against the
    /// controller stand-in over HTTPS; each test on a fresh one.
    /// </summary>
    public class EditorServerTests
    {
        /// <summary>
        /// Builds a NetworkMirController for the given password. The password is the only thing
        /// that differs between a working connection and a refused one.
        /// </summary>
        static NetworkMirController Connect(ControllerStandIn standIn, string password)
        {
            ServerInfo info = new ServerInfo();
            info.hostname = "localhost";
            info.port = standIn.HttpsPort;
            info.username = ControllerStandIn.User;
            info.password = password;
            return new NetworkMirController(info);
        }

        [Fact]
        public void PullListsTheServersIndicatorsAndAFilterNarrowsThem()
        {
            using (ControllerStandIn standIn = new ControllerStandIn(https: true))
            {
                List<string> log = new List<string>();
                // Two indicators are stored first, one of them in group malware. The log is then
                // cleared so that only the pull is recorded.
                Controller controller = EditorTests.Watch(new Controller(Connect(standIn, ControllerStandIn.Pass)), log);
                controller.SendIndicatorToServer(EditorTests.Indicator("one", "malware"));
                controller.SendIndicatorToServer(EditorTests.Indicator("two"));
                log.Clear();

                // A null filter pulls everything. The log shows, in order: the tree and filter
                // fields cleared, the fields name, uid and updated announced, the count, each
                // indicator added, then the finished signal.
                Assert.True(controller.PullIndicatorsFromServer(null));
                Assert.Equal(new[] { "clear", "clear fields", "field name", "field uid", "field updated", "found 2", "add one", "add two", "finished" }, log);
                // Groups are taken from the pulled indicators, so malware is the only one known.
                Assert.Equal(new[] { "malware" }, controller.GetGroupNames());
                Assert.Equal(new List<string> { "name", "uid", "updated" }, controller.FilterFields);

                log.Clear();
                // The filter is a field, an operator and a quoted value, and it narrows the feed
                // to the indicator whose uid is two.
                Assert.True(controller.PullIndicatorsFromServer("uid,=,\"two\""));
                Assert.Equal(new[] { "found 1", "add two", "finished" }, log.Where(l => l.StartsWith("found") || l.StartsWith("add") || l == "finished"));
            }
        }

        [Fact]
        public void SendStoresTheIndicatorAndRemoveDeletesIt()
        {
            using (ControllerStandIn standIn = new ControllerStandIn(https: true))
            {
                List<string> log = new List<string>();
                NetworkMirController server = Connect(standIn, ControllerStandIn.Pass);
                Controller controller = EditorTests.Watch(new Controller(server), log);
                IndicatorOfCompromise local = controller.AddNewIndicator();

                // The server's copy comes back as a different object with the same id.
                // UpdateIndicator receives the local version and the stored version.
                IndicatorOfCompromise stored = controller.SendIndicatorToServer(local);
                Assert.NotSame(local, stored);
                Assert.Equal(local.Id, stored.Id);
                Assert.Equal("update " + local.Id + " " + local.Id, log.Last());
                Assert.Single(server.GetIndicatorFeed().Items);

                // After removal the feed is empty, and RemoveIndicator has been called with the
                // id.
                Assert.True(controller.RemoveIndicatorFromServer(stored));
                Assert.Equal("remove " + local.Id, log.Last());
                Assert.Empty(server.GetIndicatorFeed().Items);
            }
        }

        [Fact]
        public void ServerErrorsBecomeMirControllerExceptions()
        {
            using (ControllerStandIn standIn = new ControllerStandIn(https: true))
            {
                NetworkMirController server = Connect(standIn, ControllerStandIn.Pass);

                // A wrong password produces an exception whose message carries 401.
                MirControllerException refused = Assert.Throws<MirControllerException>(() => Connect(standIn, "wrong").GetIndicatorFeed());
                Assert.Contains("401", refused.Message);
                // Removing an id the server never stored produces 404.
                Assert.Contains("404", Assert.Throws<MirControllerException>(() => server.RemoveIndicator(EditorTests.Indicator("unknown"))).Message);
                // Fetching /version.xml as an indicator throws as well.
                Assert.Throws<MirControllerException>(() => server.GetIndicator("/version.xml"));
                Assert.Throws<MirControllerException>(() => Connect(standIn, "wrong").SendIndicator(EditorTests.Indicator("a")));

                ServerInfo unreachable = new ServerInfo();
                unreachable.hostname = "localhost";
                // Nothing answers on port 1 here, so the connection itself fails, and that failure
                // is wrapped in the same exception type.
                unreachable.port = 1;
                Assert.Throws<MirControllerException>(() => new NetworkMirController(unreachable).GetIndicatorFeed("uid,=,\"a\""));
            }
        }
    }
}
