/*
 * Builds the Splash scene: GlobalVars with four debug text labels, the splash controller with its
 * server controller and next scene, and three menus that start inactive. The version and network
 * menus each give the controller a button that calls one of its methods, while the maintenance
 * menu has only text.
 */
using UnityEngine;
using UnityEngine.UI;
using static SceneKit;

// The Splash scene: GlobalVars (kept across scenes), the server loader, the splash state machine and its
// version, maintenance and network error menus (hidden until shown).
public static class SplashScene
{
    public static void Build()
    {
        GameObject canvas = Obj("Canvas");

        GlobalVars vars = Add<GlobalVars>(Obj("GlobalVars"));
        vars.DebugText = Label(canvas, "DebugText");
        vars.DebugTextTimerServer = Label(canvas, "DebugTextTimerServer");
        vars.DebugTextTimerAmazon = Label(canvas, "DebugTextTimerAmazon");
        vars.DebugTextTimerTotal = Label(canvas, "DebugTextTimerTotal");

        GameObject splash = Obj("Splash");
        ServerController server = Add<ServerController>(splash);
        SplashController controller = Add<SplashController>(splash);
        controller.serverController = server;
        // The splash leads to Intro, with a duration of 1.
        controller.nextScene = "Intro";
        controller.duration = 1f;

        // Each menu is created inactive under the canvas and stored on the controller so it can be
        // shown later.
        GameObject version = Obj("VersionMenu", canvas, false);
        Label(version, "VersionText", "A new version is available. Please update the game.");
        controller.VersionMenu = version;
        // The update button calls GotoVersionStore, and the network button below calls
        // ClickedNetworkErrorButton.
        controller.VersionButton = Button(version, "VersionButton", controller.GotoVersionStore);
        Label(controller.VersionButton.gameObject, "Text", "Update");

        GameObject maintenance = Obj("MaintenanceMenu", canvas, false);
        Label(maintenance, "MaintenanceText", "The game is under maintenance. Please come back later.");
        controller.MaintenanceMenu = maintenance;

        GameObject network = Obj("NetworkMenu", canvas, false);
        Label(network, "NetworkText", "Network error. Please check your connection and try again.");
        controller.NetworkMenu = network;
        controller.NetworkButton = Button(network, "NetworkButton", controller.ClickedNetworkErrorButton);
        Label(controller.NetworkButton.gameObject, "Text", "OK");
    }
}
