// Stand-in of the game and its script hook (namespaces Rage and Rage.Native), which can't be had here:
// a plain in-memory world with only the members that the plug-in calls, plus the key a host holds down.
// Each action is printed as one line on the console; the game engine itself is not rebuilt.
using System;
using System.Drawing;
using System.Globalization;
using System.Threading;
using System.Windows.Forms;
using LSPD_First_Response.Extensions;

namespace Rage
{
    public struct Vector3
    {
        private static readonly Random random = new Random();

        public float X, Y, Z;

        public Vector3(float x, float y, float z)
        {
            X = x;
            Y = y;
            Z = z;
        }

        /// <summary>A point at the given distance in a random direction on the ground plane.</summary>
        public Vector3 Around(float distance)
        {
            double angle = random.NextDouble() * 2 * Math.PI;
            return new Vector3(X + distance * (float)Math.Cos(angle), Y + distance * (float)Math.Sin(angle), Z);
        }

        public float DistanceTo(Vector3 other)
        {
            float x = X - other.X, y = Y - other.Y, z = Z - other.Z;
            return (float)Math.Sqrt(x * x + y * y + z * z);
        }

        public override string ToString() => string.Format(CultureInfo.InvariantCulture, "({0:F1}, {1:F1}, {2:F1})", X, Y, Z);
    }

    /// <summary>What the world holds until it is deleted: peds, vehicles and blips.</summary>
    public abstract class WorldObject
    {
        internal bool Deleted;

        public void Delete()
        {
            Deleted = true;
            Console.WriteLine(this + " deleted");
        }
    }

    public static class WorldObjectExtensions
    {
        /// <summary>Safe on null: the callouts ask it of blips that were never attached.</summary>
        public static bool Exists(this WorldObject worldObject) => worldObject != null && !worldObject.Deleted;
    }

    public abstract class Entity : WorldObject
    {
        private readonly string model;

        protected Entity(string model, Vector3 position)
        {
            this.model = model;
            Position = position;
        }

        public Vector3 Position { get; internal set; }

        public Blip AttachBlip() => new Blip(this);

        /// <summary>Hands the entity back to the world: it still exists.</summary>
        public void Dismiss() => Console.WriteLine(this + " dismissed");

        public override string ToString() => GetType().Name + " " + model;
    }

    public class Ped : Entity
    {
        private int health = 200;

        /// <summary>The player's own ped: already in the world, so no spawn is printed.</summary>
        internal Ped(string model, Vector3 position) : base(model, position) { }

        public Ped(string model, Vector3 position, float heading) : base(model, position)
        {
            Console.WriteLine($"{this} spawned at {position}, heading {heading}");
        }

        public int Health
        {
            get { return health; }
            set { health = value; Console.WriteLine($"{this} health set to {value}"); }
        }

        public bool IsDead => health <= 0;

        /// <summary>Set by the host when the player arrests the ped.</summary>
        internal bool IsArrested;

        public PedTasks Tasks => new PedTasks(this);

        public void GiveNewWeapon(string weapon, int ammo, bool equipNow) => Console.WriteLine($"{this} given {weapon} with {ammo} rounds, equipped: {equipNow}");

        public void WarpIntoVehicle(Vehicle vehicle, int seat)
        {
            Position = vehicle.Position;
            Console.WriteLine($"{this} warped into {vehicle}, seat {seat}");
        }
    }

    public class PedTasks
    {
        private readonly Ped ped;

        internal PedTasks(Ped ped)
        {
            this.ped = ped;
        }

        public void PlayAnimation(string dictionary, string name, float blendInSpeed, AnimationFlags flags) => Console.WriteLine($"{ped} plays animation {dictionary}/{name}, blend-in {blendInSpeed}, {flags}");
    }

    public class Vehicle : Entity
    {
        private bool isStolen;
        private float engineHealth = 1000f;

        public Vehicle(string model, Vector3 position) : base(model, position)
        {
            Console.WriteLine($"{this} spawned at {position}");
        }

        public bool IsStolen
        {
            get { return isStolen; }
            set { isStolen = value; Console.WriteLine($"{this} stolen: {value}"); }
        }

        public float EngineHealth
        {
            get { return engineHealth; }
            set { engineHealth = value; Console.WriteLine($"{this} engine health set to {value}"); }
        }

        public void Deform(Vector3 offset, float radius, float amount) => Console.WriteLine($"{this} deformed at {offset}, radius {radius}, amount {amount}");

        public void DetachWindscreen() => Console.WriteLine($"{this} windscreen detached");

        public void Explode(bool instantly) => Console.WriteLine($"{this} explodes, instantly: {instantly}");
    }

    /// <summary>A map marker that follows its entity until the blip is deleted.</summary>
    public class Blip : WorldObject
    {
        private readonly Entity entity;

        internal Blip(Entity entity)
        {
            this.entity = entity;
            Console.WriteLine(this + " attached");
        }

        public void EnableRoute(Color color) => Console.WriteLine($"{this} route enabled, colour #{color.R:X2}{color.G:X2}{color.B:X2}");

        public void DisableRoute() => Console.WriteLine(this + " route disabled");

        public override string ToString() => "Blip on " + entity;
    }

    public class Player
    {
        /// <summary>The player stands at a fixed position.</summary>
        public Ped Character { get; } = new Ped("player", new Vector3(0f, 0f, 30f));
    }

    public static class Game
    {
        public static Player LocalPlayer { get; } = new Player();

        /// <summary>Set by the host: the key held down during the current tick.</summary>
        public static Keys HeldKey { get; set; }

        public static bool IsKeyDown(Keys key) => key == HeldKey;

        public static void DisplayNotification(string text) => Console.WriteLine("Notification: " + text);

        public static void DisplaySubtitle(string text, int duration) => Console.WriteLine($"Subtitle for {duration} ms: {text}");

        public static void LogTrivial(string text) => Console.WriteLine("Log: " + text);
    }

    public static class World
    {
        /// <summary>There is no street map: the position is already taken as on the street.</summary>
        public static Vector3 GetNextPositionOnStreet(Vector3 position) => position;
    }

    public static class GameFiber
    {
        public static void Wait(int milliseconds)
        {
            Console.WriteLine($"Fiber waits {milliseconds} ms");
            Thread.Sleep(milliseconds);
        }
    }
}

namespace Rage.Native
{
    /// <summary>The engine's natives are not rebuilt: a call is printed and returns the default value.</summary>
    public static class NativeFunction
    {
        public static T CallByName<T>(string name, params object[] arguments)
        {
            Console.WriteLine($"Native {name}({string.Join(", ", arguments)})");
            return default(T);
        }
    }
}
