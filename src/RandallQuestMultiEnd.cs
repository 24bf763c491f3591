/*
 * Defines a quest type that adds no members to RandallQuest.
 */
using UnityEngine;

public class RandallQuestMultiEnd : RandallQuest {

}
