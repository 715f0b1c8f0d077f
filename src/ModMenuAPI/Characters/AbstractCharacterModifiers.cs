using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using FaDe.Common.Utils;
using FaDe.Unity;
using ModMenuAPI.Attributes;
using ModMenuAPI.Characters.Interfaces;
using ModMenuAPI.Events;
using ModMenuAPI.Interfaces.Services;
using ModMenuAPI.Internal;
using Tubble;
using Tubble.Interfaces;
using UnityEngine;
using Object = UnityEngine.Object;

namespace ModMenuAPI.Characters;

/// <summary>
/// Menu controls for one NPC type, acting on the live instances tracked by
/// CharacterCollector&lt;TNPC&gt;.
/// </summary>
[DataContract]
public abstract class AbstractCharacterModifiers<TNPC> : ICharacterModifiers, IModifiersForCharacter<TNPC> where TNPC : NPC
{
    public bool Exists => CharacterCollector<TNPC>.Collection.Count > 0;

    public IReadOnlyList<CharacterCollectorItem> Collection => CharacterCollector<TNPC>.Collection;
    public virtual bool Enabled
    {
        // True if any tracked character is active. With no characters it is false.
        get => Collection.Any(x => x.gameObject.activeSelf);
        set
        {
            // FindObjectsOfTypeAll also returns inactive objects, so subtitles hidden earlier can
            // be shown again.
            var subtitleControllers = Resources.FindObjectsOfTypeAll<SubtitleController>();
            foreach (var character in Collection)
            {
                foreach (var subtitleController in subtitleControllers.Where(x =>
                             x.soundTran == character.transform)) //Subtitles won't disappear otherwise
                    subtitleController.gameObject.SetActive(value);
                
                character.gameObject.SetActive(value);
            }
        }
    }

    public Type Type { get; } = typeof(TNPC);

    /// <summary>
    /// The Enabled editor can only be looked up after the menu has initialized. On each open it is
    /// refreshed without notification, so the setter does not run.
    /// </summary>
    protected AbstractCharacterModifiers()
    {
        var interfaceControls = new ControlCollection(this);
        IEditor enabledEditor = null;

        Service.Get<IEventService>().SubscribeOnce<IModMenuInitializedEvent>(_ =>
        {
            enabledEditor = interfaceControls.GetControlByMemberName<IEditor>(nameof(Enabled));
        });
        Service.Get<IEventService>().Subscribe<IModMenuOpenEvent>(_ => { enabledEditor?.SetValueWithoutNotify(Enabled); });
    }

    public static void Spawn(int count, TNPC customInstance = null)
    {
        // Does nothing when no game or player is running.
        if (Singleton<CoreGameManager>.Instance == null)
            return;
        
        var player = Singleton<CoreGameManager>.Instance.GetPlayer(0);
        if (player == null)
            return;

        TNPC templateNpc;
        
        if (customInstance != null)
        {
            templateNpc = customInstance;
        }
        else
        {
            // Matches the exact type only. A subclass of TNPC is not used as the template.
            templateNpc = Internals.Characters.FirstOrDefault(x => x.GetType() == typeof(TNPC)) as TNPC;
        }
        
        if (templateNpc == null)
            throw new NullReferenceException($"An NPC of the requested Type ({typeof(TNPC)}) couldn't be found.");
        
        // A count of zero or less spawns nothing.
        for (var i = 0; i < count; i++)
        {
            Singleton<BaseGameManager>.Instance.Ec.SpawnNPC(
                templateNpc,
                IntVector2.GetGridPosition(player.transform.position));

            // The newly spawned NPC is taken to be the last entry of Npcs.
            var npc = Singleton<BaseGameManager>.Instance.Ec.Npcs.Last();

            // Every copy spawns on the player's grid cell and stays faded and inactive until the
            // distance wait completes.
            new TaskManager.SimpleTask(MakeInvisibleUntilFarAway(npc)).Start();
        }
    }

    public static void Despawn()
    {
        foreach (var character in CharacterCollector<TNPC>.Collection)
            character.Item.Despawn();
    }

    internal static IEnumerator MakeInvisibleUntilFarAway(NPC npc)
    {
        // Only colliders enabled now are captured, so ones that were already off stay off after
        // reactivation.
        var colliders = npc.GetComponentsInChildren<Collider>().Where(x => x.enabled).ToArray();
        // The NPC needs a Looker in its hierarchy. Otherwise this is null and disabling it throws.
        var looker = npc.GetComponentInChildren<Looker>();

        //Set npc not visible
        npc.enabled = false;
        foreach (var col in colliders)
        {
            col.enabled = false;
        }

        looker.enabled = false;

        //Wait until Player is far away
        var npcTransform = npc.transform;
        var player = Singleton<CoreGameManager>.Instance.GetPlayer(0).transform;
        // Original colors are saved before fading to alpha 0.5 so they can be restored exactly.
        var sprites = npc.GetComponentsInChildren<SpriteRenderer>()
            .Select(x => (x, x.color)).ToArray();
        foreach ((var item, var color) in sprites)
            item.color = color with {a = .5f};
        
        yield return FaDe.Unity.OtherUtils.WaitForDistance(npcTransform,
            player, Internals.CharacterActivationDistance);

        // Unity's destroyed-object check stops here if the NPC was removed while waiting.
        if (!npcTransform)
            yield break;
        
        foreach ((var item, var color) in sprites)
            item.color = color;

        //Reenable npc
        npc.enabled = true;
        foreach (var col in colliders)
        {
            col.enabled = true;
        }

        looker.enabled = true;
    }
}
