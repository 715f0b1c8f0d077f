using ModMenuAPI.Collectors;

namespace ModMenuAPI.Characters;

/// <summary>
/// Collector for one NPC type, holding CharacterCollectorItem components.
/// </summary>
public class CharacterCollector<TItem> : MonoBehaviourCollector<TItem, CharacterCollectorItem> where TItem : NPC { }

/// <summary>
/// Registers each NPC under its runtime subclass and under NPC itself.
/// </summary>
public class CharacterCollectorItem : LooseStrictMonoBehaviourCollectorItem<NPC> { }
