// Stand-in for the PlayMaker plug-in, which no registry serves. FSM graphs live in the scenes,
// which are not written: an FSM here is a store of named variables, and SendEvent records the
// event so that a run can see which event was sent.
using System;
using System.Collections.Generic;
using HutongGames.PlayMaker;
using UnityEngine;

namespace HutongGames.PlayMaker
{
    public class FsmTexture
    {
        public Texture Value;
    }

    public class FsmString
    {
        public string Value;
    }

    public class FsmFloat
    {
        public float Value;
    }

    public class FsmVariables
    {
        public static FsmVariables GlobalVariables = new FsmVariables();
        readonly Dictionary<(Type, string), object> variables = new Dictionary<(Type, string), object>();

        public FsmTexture GetFsmTexture(string name) => Get<FsmTexture>(name);

        public FsmString GetFsmString(string name) => Get<FsmString>(name);

        public FsmFloat GetFsmFloat(string name) => Get<FsmFloat>(name);

        T Get<T>(string name) where T : new()
        {
            if (!variables.TryGetValue((typeof(T), name), out object variable)) variables[(typeof(T), name)] = variable = new T();
            return (T)variable;
        }
    }
}

namespace HutongGames.PlayMaker.Actions
{
    /// <summary>The scenes' FSM actions belong here; src/ only names the namespace.</summary>
    internal static class SceneActions
    {
    }
}

public class PlayMakerFSM : MonoBehaviour
{
    public FsmVariables FsmVariables = new FsmVariables();
    public readonly List<string> sentEvents = new List<string>();

    public void SendEvent(string eventName) => sentEvents.Add(eventName);
}
