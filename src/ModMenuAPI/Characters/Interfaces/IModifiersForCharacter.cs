/*
 * Empty generic interface limited to NPC types, with no members declared.
 */
namespace ModMenuAPI.Characters.Interfaces;

public interface IModifiersForCharacter<TNPC> where TNPC : NPC { }
