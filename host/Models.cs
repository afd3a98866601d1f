using System.Collections.Generic;
using UnityEngine;

// Blank placeholders for the 3D models: the garage platform with its cars, drivers and pets, and the animation
// clips (with their events) that the code plays on them. UI_EN and Game_EN both use CarsAndRoles.
public static class Models
{
    // Every clip name given out, so `show` can print the playing ones.
    public static readonly List<string> ClipNames = new List<string>();

    public static AnimationClip Clip(string name, float length, WrapMode wrap, string evt, float evtTime)
    {
        AnimationClip clip = new AnimationClip();
        clip.name = name;
        clip.length = length;
        clip.wrapMode = wrap;
        if (evt != null) Event(clip, evt, evtTime, "");
        if (!ClipNames.Contains(name)) ClipNames.Add(name);
        return clip;
    }

    // An event calling evt at time, with arg as its stringParameter.
    private static AnimationClip Event(AnimationClip clip, string evt, float time, string arg)
    {
        AnimationEvent e = new AnimationEvent();
        e.time = time;
        e.functionName = evt;
        e.stringParameter = arg;
        clip.AddEvent(e);
        return clip;
    }

    public static Animation Animated(Transform t, params AnimationClip[] clips)
    {
        Animation anim = t.gameObject.AddComponent<Animation>();
        foreach (AnimationClip c in clips) anim.AddClip(c, c.name);
        return anim;
    }

    // CarsAndRoles/Platform/{Roles/Man0..4, Cars/PlayerCar0..8[, Pets/Pet0..5, Pets/Egg]}. Roles, Cars and Pets carry
    // the box colliders that the garage's tap picks, in front of a camera at (0, 1, -10) looking along +z.
    public static Transform CarsAndRoles(bool withPets)
    {
        Transform root = Scenes.Root("CarsAndRoles");
        Transform platform = Scenes.Child(root, "Platform");
        Transform roles = Picked(platform, "Roles", 0f, new Vector3(2f, 3f, 2f));
        for (int i = 0; i < 5; i++)
        {
            Transform body = Scenes.Child(roles, "Man" + i + "/Body");
            string n = (i + 1).ToString();
            // The stand loop asks for a pose near its end; a pose plays one of AudioPlayer's sounds and hands back
            // to the stand at its end.
            Animated(body, Clip("ZhanLi_" + n, 2f, WrapMode.Loop, "StandAniOver", 1.9f), Pose("DongZuo_" + n + "1"),
                Pose("DongZuo_" + n + "2"), Pose("DongZuo_" + n + "3"));
            Scenes.Add(body, "RolesAnimationEvent");
        }
        Transform cars = Picked(platform, "Cars", -4f, new Vector3(3f, 2f, 3f));
        for (int i = 0; i < 9; i++) Scenes.Child(cars, "PlayerCar" + i);
        if (!withPets) return root;
        Transform pets = Picked(platform, "Pets", 4f, new Vector3(2f, 2f, 2f));
        for (int i = 0; i < 6; i++) Pet(pets, "Pet" + i);
        Transform egg = Scenes.Child(pets, "Egg/Egg/egg");
        Animated(egg, Clip(UILotteryForm.EGG_ANIMTION_STRING[0], 2f, WrapMode.Loop, null, 0f),
            Clip(UILotteryForm.EGG_ANIMTION_STRING[1], 1f, WrapMode.Once, null, 0f),
            Clip(UILotteryForm.EGG_ANIMTION_STRING[2], 2f, WrapMode.Loop, null, 0f));
        foreach (string part in new string[] { "", "egg02", "egg02/egg03", "egg02/egg04" })
        {
            Transform t = part == "" ? egg : Scenes.Child(egg, part);
            t.gameObject.AddComponent<Renderer>().sharedMaterial = new Material();
        }
        return root;
    }

    // A pet: [Pet] with Body [Animation "Fly", "Skill"; PetAnimEvent], the skill handing back to the flight.
    public static Transform Pet(Transform parent, string name)
    {
        Transform pet = Scenes.Child(parent, name);
        pet.gameObject.AddComponent<Pet>();
        Transform body = Scenes.Child(pet, "Body");
        Animated(body, Clip("Fly", 1f, WrapMode.Loop, null, 0f), Clip("Skill", 1.5f, WrapMode.Once, "skillOver", 1.5f));
        body.gameObject.AddComponent<PetAnimEvent>();
        return pet;
    }

    private static AnimationClip Pose(string name)
    {
        return Event(Clip(name, 2.5f, WrapMode.Once, "DoPoseOver", 2.5f), "播放音效", 0.5f, "che1");
    }

    private static Transform Picked(Transform platform, string name, float x, Vector3 size)
    {
        Transform t = Scenes.Place(Scenes.Child(platform, name), x, 1f, 0f, 0f, 0f);
        t.gameObject.AddComponent<BoxCollider>().size = size;
        return t;
    }
}
