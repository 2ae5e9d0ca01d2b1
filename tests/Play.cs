using UnityEngine;
using Xunit;

// The engine's world is one for the whole process, so the tests take turns.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Plays a scene as the start does: the level builder, then frames of 1/60 s.
static class Play
{
    public static void Start(string scene = "Level1")
    {
        Level.Load(scene);
        Frames(1);
    }

    public static void Frames(int count)
    {
        for (int i = 0; i < count; i++)
            Engine.Step(1f / 60);
    }

    public static void Seconds(float seconds) => Frames((int)System.MathF.Ceiling(seconds * 60));

    public static GameObject Find(string name) => GameObject.Find(name);
    public static T Get<T>(string name) => GameObject.Find(name).GetComponent<T>();
    public static void Put(string name, float x, float y = 1) => Find(name).transform.position = new Vector3(x, y);

    public static GameObject Sam => Find("Sam");
    public static PlayerBehaviour Player => Get<PlayerBehaviour>("Sam");
    public static Animator Anim => Get<Animator>("Sam");
    public static Rigidbody2D Body => Get<Rigidbody2D>("Sam");
    public static UIManager UI => Get<UIManager>("EventSystem");
    public static StatManager Stats => Object.FindObjectOfType<StatManager>();
    public static float Hp => Find("hpBar").transform.localScale.x;
}
