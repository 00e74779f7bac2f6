/*
 * A concrete environment that adds nothing to the spawn point inherited from
 * AbstractGameEnvironment.
 */
using UnityEngine;

public class SimpleGameEnvironment : AbstractGameEnvironment 
{
}
