/*
 * Boots the intro scene with Start under a chosen culture or screen height, then advances
 * simulated time with Engine.Run and checks what the intro shows at each step. In the default flow
 * the intro group is visible at 1 second and replaced by loading by 2.5 seconds, and the 1_Lobby
 * scene is active by 4.5 seconds. Korean and EU cultures instead hold the intro until a consent is
 * given.
 */
using UnityEngine;
using Xunit;
using static Play;

public class IntroTests
{
    [Fact]
    public void IntroLoadsTheUserAndReachesTheLobby()
    {
        // The flag is set beforehand so the later assertion shows that a US start clears it.
        Common.isGDPRCountry = true;
        Start();
        Engine.Run(1f);
        Assert.Equal("VER.1.0.0 1", Text("UIRoot/TopRightAnchor/VersionLabel"));
        Assert.True(Shown("UIRoot/IntroUIGroup"));
        Engine.Run(1.5f);
        Assert.False(Shown("UIRoot/IntroUIGroup"));
        Assert.StartsWith("Loading", Text("UIRoot/InitLoadingUIGroup/LoadingLabel"));
        Assert.False(Common.isGDPRCountry);
        Engine.Run(2f);
        Assert.Equal("1_Lobby", Engine.activeScene);
        Assert.Equal("3,000", Text("UIRoot/MainLobby/GoldLabel"));
        Assert.Equal("US", (string)User.countryCode);
        Assert.True(Find<SoundManager>().IsPlayBGM());

        // Adding 500 gold and reloading the lobby with keepSave shows 3,500. This means the gold
        // change was saved and read back.
        User.SetUserGold(500, "test");
        Lobby(keepSave: true);
        Assert.Equal("3,500", Text("UIRoot/MainLobby/GoldLabel"));
    }

    [Fact]
    public void TallScreenFitsTheWidth()
    {
        // A 1560-pixel-high screen switches the root to fit its width, shifts the anchor by -100
        // and scales the background to 1.2.
        Start(screenHeight: 1560);
        Assert.True(Find<UIRoot>().fitWidth);
        Assert.Equal(-100f, Find<UIAnchor>().pixelOffset.y);
        Assert.Equal(1.2f, GameHost.Find("UIRoot/BG").transform.localScale.x);
    }

    [Fact]
    public void KoreanPrivacyConsentNeedsBothTogglesAndIsKept()
    {
        Start("ko-KR");
        Engine.Run(2.5f);
        // Only the top toggle is on, so loading waits: the dialog stays up and the loading
        // description stays empty.
        Tap("UIRoot/ApplyTextDialog/TopToggle");
        Engine.Run(2f);
        Assert.True(Shown("UIRoot/ApplyTextDialog"));
        Assert.Equal("", Text("UIRoot/InitLoadingUIGroup/LoadingLabelDesc"));

        // Escape opens the quit popup. A second Escape does not close it; only Cancel does.
        Engine.PressKey(KeyCode.Escape);
        Engine.Frame();
        Assert.Equal("Quit", Text(Popup + "/Title"));
        Assert.Equal("Cancel", Text(Popup + "/CancelButton/Label"));
        Engine.PressKey(KeyCode.Escape);
        Engine.Frame();
        Assert.True(Shown(Popup));
        Tap(Popup + "/CancelButton");

        Tap("UIRoot/ApplyTextDialog/BottomToggle");
        Engine.Run(2f);
        Assert.Equal("1_Lobby", Engine.activeScene);

        // Restarting with the same save skips the dialog, so the consent is remembered.
        Start("ko-KR", keepSave: true);
        Engine.Run(2.5f);
        Assert.False(Shown("UIRoot/ApplyTextDialog"));
    }

    [Fact]
    public void EuRegionWaitsForTheGdprAgree()
    {
        Start("de-DE");
        // Even after 4 seconds the de-DE start stays in 0_Intro with the consent panel shown,
        // until Agree is tapped.
        Engine.Run(4f);
        Assert.True(Shown("UIRoot/GDPR/ConsentPanel"));
        Assert.Equal("0_Intro", Engine.activeScene);
        Tap("UIRoot/GDPR/ConsentPanel/AgreeButton");
        Engine.Run(2f);
        Assert.Equal("1_Lobby", Engine.activeScene);
    }
}
