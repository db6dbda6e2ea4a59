using System;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.Vehicles.Aeroplane;

/// <summary>
/// One level as its scene would hold it: the HUD with GuiManager, two inactive planes
/// tagged "Player" of which GuiManager activates the one stored under "planeNo", each with the level's
/// script, three checkpoints, a star, the runway, the ground and, for a landing level, the parking spot.
/// </summary>
public class Level
{
    public readonly GuiManager gui;
    public readonly GameObject[] planes = new GameObject[2], checkpoints = new GameObject[3];
    public readonly GameObject pausePanel, failPanel, completePanel, explosionEffect, star, runway, ground, spot;
    public readonly Text timerText, counter1, counter2;

    public Level(bool landing, string scene)
    {
        Application.loadedLevelName = scene;
        pausePanel = Hidden("pause panel");
        failPanel = Hidden("fail panel");
        completePanel = Hidden("complete panel");
        explosionEffect = Hidden("explosion effect");
        for (int i = 0; i < checkpoints.Length; i++)
            checkpoints[i] = Tagged("checkpoint " + i, "CheckPoint");
        star = Tagged("star", "Star");
        runway = new GameObject("runway") { tag = "RunWay" };
        ground = new GameObject("ground");
        spot = landing ? Tagged("parking spot", "parked") : null;
        timerText = new GameObject("timer text").AddComponent<Text>();
        counter1 = new GameObject("counter text").AddComponent<Text>();
        counter2 = new GameObject("reached text").AddComponent<Text>();
        AudioSource explosion = Sound("explosion sound");
        AudioSource comSound = landing ? null : Sound("completion sound"), kring = landing ? null : Sound("pickup sound");

        gui = new GameObject("HUD").AddComponent<GuiManager>();
        gui.pausePanel = pausePanel;
        gui.failPanel = failPanel;
        gui.starter = new GameObject("starter bar").AddComponent<Scrollbar>();
        gui.timer = 60;
        gui.timerText = timerText;
        gui.music = Sound("level music");
        gui.planes = planes;

        for (int i = 0; i < planes.Length; i++)
        {
            GameObject plane = planes[i] = new GameObject("plane " + i) { tag = "Player" };
            plane.SetActive(false);
            plane.AddComponent<Rigidbody>();
            plane.AddComponent<AeroplaneController>();
            // The two level scripts are unrelated classes whose scene fields share their names.
            dynamic script = landing ? plane.AddComponent<LandinClassCheckPoints>() : (MonoBehaviour) plane.AddComponent<CheckPoints>();
            script.checkpoints = checkpoints;
            script.completePanel = completePanel;
            script.failPanel = failPanel;
            script.player = new GameObject("plane " + i + " model");
            script.explosionEffect = explosionEffect;
            script.checkPointCounterText = counter1;
            script.counter2 = counter2;
            script.explosion = explosion;
            if (!landing)
            {
                script.comSound = comSound;
                script.kring = kring;
            }
        }
    }

    /// <summary>Runs the engine in frames of a tenth of a second for that many seconds.</summary>
    public static void Wait(double seconds)
    {
        for (int frame = 0; frame < Math.Round(seconds * 10); frame++)
            Engine.Frame(0.1f);
    }

    /// <summary>The flying plane enters the target's trigger.</summary>
    public void Hit(GameObject target) => gui.player.SendMessage("OnTriggerEnter", target.GetComponent<Collider>());

    /// <summary>The flying plane collides with the target.</summary>
    public void Touch(GameObject target) => gui.player.SendMessage("OnCollisionEnter", new Collision { gameObject = target });

    static GameObject Hidden(string name)
    {
        GameObject panel = new GameObject(name);
        panel.SetActive(false);
        return panel;
    }

    static GameObject Tagged(string name, string tag)
    {
        GameObject trigger = new GameObject(name) { tag = tag };
        trigger.AddComponent<Collider>();
        return trigger;
    }

    static AudioSource Sound(string name) => new GameObject(name).AddComponent<AudioSource>();
}
