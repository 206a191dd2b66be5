/*
 * Dialog subclass with no members of its own; all of its behaviour comes from Dialog.
 */
using ByteDance.Union;
using UnityEngine;
using UnityEngine.UI;

public class AgeTipsDialog : Dialog
{
}
