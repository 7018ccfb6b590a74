// ActionRequest's queue and error paths: back, side and front requests in order with the queued
// actions riding along, the codes a caller handles itself or not (relogin), the retry after a timeout.
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Each test logs in first, takes the shared ActionRequest instance, queues actions or requests,
/// then steps the engine with RunUntil until a callback fires or the Scenes.Loader popup shows. It
/// then checks the popup labels, the front-loading overlay and the ServerLog counts. Bad replies
/// come either from files in GameServer.OverrideDir or from a raw TcpListener on the IPv6 loopback
/// at GameServer.DEFAULT_PORT, which is reached by setting the static UtilUrlGetter.UseTargetIPv6.
/// Tests that set that flag or bind the port undo both in a finally block, so a failed assertion
/// does not leak them into later tests.
/// </summary>
public class RequestTests : GameTest {
    [Fact]
    public void SideRequestsWaitForTheBackBatchAndTheFrontRequestForTheSideOnesWhileActionsRideAlongOnce() {
        LogIn();
        ActionRequest request = ActionRequest.GetInstance();
        List<string> order = new List<string>();
        using (ServerLog log = new ServerLog()) {
            request.addAction("profile.doreadnews");
            request.requestSideData("profile.getusergifts", null, (type, data) => order.Add(type));
            request.requestSideData("challenge.getchallengelogs", null, (type, data) => order.Add(type));
            request.requestData("profile.getdatausers", null, (type, data) => order.Add(type));
            request.addAction("quest.changecity");
            // requestData shows the front overlay at once, before any frame runs, and the request
            // stays not ready until the front reply lands.
            Assert.True(Scenes.Loader.frontLoading.activeSelf);
            Assert.False(request.isRequestDataReady());

            // Both conditions are awaited, because the third callback alone does not prove that
            // the front request has finished.
            RunUntil(() => order.Count == 3 && request.isRequestDataReady());
            Assert.Equal(new[] { "profile.getusergifts", "challenge.getchallengelogs", "profile.getdatausers" }, order);
            // A count of one per action shows that the queued actions went out with a single
            // request, not with each of the three.
            Assert.Equal(new[] { 1, 1 }, new[] { log.Queued("profile.doreadnews"), log.Queued("quest.changecity") });
            Assert.False(Scenes.Loader.frontLoading.activeSelf);
        }
    }

    [Fact]
    public void TheRetryOfAFailedSideRequestSendsTheRequestsQueuedBehindIt() {
        LogIn();
        ActionRequest request = ActionRequest.GetInstance();
        List<string> order = new List<string>();
        ActionRequest.RequestCallback note = (type, data) => order.Add(type);
        // The first pass has a front request waiting behind the failed side one, so three
        // callbacks are expected. The second pass has side requests only, so two are expected.
        foreach (bool frontWaits in new[] { true, false }) {
            order.Clear();
            // A reply that is not JSON makes the first side request fail. The side request queued
            // behind it is then held.
            Parts.Serve("actions/mail.getusermails", "not json");
            request.requestSideData("mail.getusermails", null, note);
            request.requestSideData("profile.getusergifts", null, note);
            if (frontWaits) request.requestData("profile.getdatausers", null, note);
            RunUntil(() => Scenes.Loader.systemPopup.activeSelf);
            Assert.Equal(Localization.Get("0000 Error - Loader Retry"), Scenes.Loader.infoLabel.text);

            // Deleting the action's override file lets the retry get a normal reply.
            File.Delete(Path.Combine(GameServer.OverrideDir, "actions", "mail.getusermails.json"));
            UICamera.Click(Scenes.Loader.tweenClose.gameObject);
            RunUntil(() => order.Count == (frontWaits ? 3 : 2) && request.isRequestDataReady());
            Assert.Equal(frontWaits ? new[] { "mail.getusermails", "profile.getusergifts", "profile.getdatausers" }
                : new[] { "mail.getusermails", "profile.getusergifts" }, order);
            // The popup must be closed before the next pass, or that pass's wait for the popup
            // would succeed at once.
            RunUntil(() => !Scenes.Loader.systemPopup.activeSelf);
        }
    }

    [Theory]
    [InlineData("profile.registername", "#6001", true)]
    [InlineData("profile.registername", "#7026", false)]
    public void CodesTheCallerHandlesReachItsCallbackAndOthersAskForARelogin(string actType, string error, bool handled) {
        LogIn();
        ReplyFiles.Action(actType, error);
        JObject reply = null;
        ActionRequest.GetInstance().requestData(actType, null, (type, data) => reply = data);
        // The wait ends on whichever outcome comes first, so neither case hangs.
        RunUntil(() => reply != null || Scenes.Loader.systemPopup.activeSelf);
        // A handled code leaves the request ready. An unhandled one keeps it blocked behind the
        // popup.
        Assert.Equal(handled, ActionRequest.GetInstance().isRequestDataReady());
        if (handled) {
            Assert.Equal(error, (string)reply["error"]);
            Assert.False(Scenes.Loader.systemPopup.activeSelf);
            return;
        }
        Assert.Null(reply);
        Assert.Equal(string.Format(Localization.Get("0000 Error - Info"), error), Scenes.Loader.infoLabel.text);
        // This check also shows that the localized format puts the code into the text.
        Assert.Contains(error, Scenes.Loader.infoLabel.text);
        Assert.Equal(Localization.Get("0000 Confirmation - Relogin"), Scenes.Loader.buttonLabel.text);

        // Relogin: back through the splash to the title, and a tap logs the user in again.
        File.Delete(Path.Combine(GameServer.OverrideDir, "actions", actType + ".json"));
        UICamera.Click(Scenes.Loader.tweenClose.gameObject);
        RunUntil(() => Scenes.TitleAsksForTap);
        UICamera.Click(Scenes.Loading.labelStart.gameObject);
        RunUntil(() => UserSelf.GetInstance().nameFirst == "Leo" && Application.loadedLevelName == "0106 Downloading Screen");
    }

    [Fact]
    public void ATimedOutRequestGoesToTheRetryPopupAndTheRetrySendsItAgainWithItsActions() {
        LogIn();
        ActionRequest request = ActionRequest.GetInstance();
        JObject reply = null;
        // A server (at the settings' IPv6 address) that takes the connection and never answers.
        TcpListener silent = new TcpListener(IPAddress.IPv6Loopback, GameServer.DEFAULT_PORT);
        silent.Start();
        using (ServerLog log = new ServerLog()) {
            try {
                request.addAction("profile.doreadnews");
                request.addAction("quest.changecity");
                request.requestData("profile.getdatausers", null, (type, data) => reply = data);
                UtilUrlGetter.UseTargetIPv6 = true;
                // Pending turns true once the client connects. The listener never accepts the
                // connection, so no reply ever comes.
                RunUntil(() => silent.Pending());
                // RunFrame is given one more than ActionRequest.TIMEOUT_DUR so that the wait goes
                // past the timeout.
                EngineHost.RunFrame(ActionRequest.TIMEOUT_DUR + 1);
                RunUntil(() => Scenes.Loader.systemPopup.activeSelf, 10);
                Assert.Equal(Localization.Get("0000 Error - Loader Retry"), Scenes.Loader.infoLabel.text);
                Assert.False(request.isRequestDataReady());
            } finally {
                // The flag is cleared before the retry, so the retry goes to the normal server.
                UtilUrlGetter.UseTargetIPv6 = false;
                silent.Stop();
            }
            UICamera.Click(Scenes.Loader.tweenClose.gameObject);
            RunUntil(() => reply != null && request.isRequestDataReady());
            // The single ask for the front request and the single count for each action show that
            // the retry carried the actions once.
            Assert.Equal(new[] { 1, 1, 1 }, new[] { log.Asked("profile.getdatausers"), log.Queued("profile.doreadnews"), log.Queued("quest.changecity") });
        }
    }

    [Fact]
    public void AnEmptyReplyAsksForARelogin() {
        LogIn();
        // Waiting until the login's own requests finish means the empty server sees only this
        // request.
        RunUntil(() => ActionRequest.GetInstance().isRequestDataReady());
        // A server (at the settings' IPv6 address) that answers every request with an empty body.
        TcpListener empty = new TcpListener(IPAddress.IPv6Loopback, GameServer.DEFAULT_PORT);
        empty.Start();
        // The background task accepts one connection, makes a single read of the request, answers
        // 200 with a zero-length body, and closes.
        System.Threading.Tasks.Task.Run(() => {
            using (TcpClient client = empty.AcceptTcpClient()) {
                NetworkStream stream = client.GetStream();
                stream.Read(new byte[65536], 0, 65536);
                byte[] reply = System.Text.Encoding.ASCII.GetBytes("HTTP/1.1 200 OK\r\nContent-Length: 0\r\nConnection: close\r\n\r\n");
                stream.Write(reply, 0, reply.Length);
            }
        });
        try {
            UtilUrlGetter.UseTargetIPv6 = true;
            ActionRequest.GetInstance().requestData("profile.getdatausers", null, (type, data) => { });
            RunUntil(() => Scenes.Loader.systemPopup.activeSelf);
        } finally {
            UtilUrlGetter.UseTargetIPv6 = false;
            empty.Stop();
        }
        // An empty body is reported as #9001 with the relogin button, and the front overlay is
        // hidden while the popup shows.
        Assert.Equal(string.Format(Localization.Get("0000 Error - Info"), "#9001"), Scenes.Loader.infoLabel.text);
        Assert.Equal(Localization.Get("0000 Confirmation - Relogin"), Scenes.Loader.buttonLabel.text);
        Assert.False(Scenes.Loader.frontLoading.activeSelf);
    }
}
