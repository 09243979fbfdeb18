/*
 * An empty menu whose only content is the inherited backMenu field.
 */
using UnityEngine;

public class AboutUsMenuControls : BaseMenu
{
}
