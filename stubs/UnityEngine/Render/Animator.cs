// Stand-in for the Unity engine: Animator (keeps its parameters; nothing is animated).
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Keeps parameter values only, with no controller or states. Unlike Unity, which warns on a
    /// name its controller lacks, setting any name adds it here. A trigger stays 1 until Rebind
    /// zeroes every value.
    /// </summary>
    public enum AnimatorControllerParameterType { Float = 1, Int = 3, Bool = 4, Trigger = 9 }

    public enum AnimatorCullingMode { AlwaysAnimate = 0, CullUpdateTransforms = 1, CullCompletely = 2 }

    public enum AvatarIKGoal { LeftFoot = 0, RightFoot = 1, LeftHand = 2, RightHand = 3 }

    public class AnimatorControllerParameter
    {
        public string name;
        public AnimatorControllerParameterType type;
    }

    public struct AnimatorStateInfo
    {
    }

    public class Animator : Behaviour
    {
        // Every parameter set so far with its kind and value (bools and triggers as 0/1), in the order first set.
        private readonly Dictionary<string, AnimatorControllerParameterType> types = new Dictionary<string, AnimatorControllerParameterType>();
        private readonly Dictionary<string, float> values = new Dictionary<string, float>();

        public AnimatorCullingMode cullingMode;

        public AnimatorControllerParameter[] parameters
        {
            get
            {
                List<AnimatorControllerParameter> list = new List<AnimatorControllerParameter>();
                foreach (var kv in types) list.Add(new AnimatorControllerParameter { name = kv.Key, type = kv.Value });
                return list.ToArray();
            }
        }

        private void Set(string name, AnimatorControllerParameterType type, float value)
        {
            if (!types.ContainsKey(name)) types[name] = type;
            values[name] = value;
        }

        private float Get(string name) { float v; return values.TryGetValue(name, out v) ? v : 0f; }

        public void SetFloat(string name, float value) { Set(name, AnimatorControllerParameterType.Float, value); }
        public float GetFloat(string name) { return Get(name); }
        public void SetInteger(string name, int value) { Set(name, AnimatorControllerParameterType.Int, value); }
        public void SetBool(string name, bool value) { Set(name, AnimatorControllerParameterType.Bool, value ? 1f : 0f); }
        public bool GetBool(string name) { return Get(name) != 0f; }
        public void SetTrigger(string name) { Set(name, AnimatorControllerParameterType.Trigger, 1f); }

        // Layers and states have no effect here.
        public void SetLayerWeight(int layer, float weight) { }
        public void Play(string stateName) { }

        // Back to the start: every parameter to its default.
        public void Rebind()
        {
            foreach (string name in types.Keys) values[name] = 0f;
        }

        // Inverse kinematics has no effect here.
        public void SetIKPositionWeight(AvatarIKGoal goal, float value) { }
        public void SetIKRotationWeight(AvatarIKGoal goal, float value) { }
        public void SetIKPosition(AvatarIKGoal goal, Vector3 position) { }
        public void SetIKRotation(AvatarIKGoal goal, Quaternion rotation) { }
    }
}
