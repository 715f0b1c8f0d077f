/*
 * Empty marker interface for character modifier types, with no members.
 */
namespace ModMenuAPI.Characters.Interfaces;

public interface ICharacterModifiers { }
