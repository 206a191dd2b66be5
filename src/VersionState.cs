/*
 * Three version states, numbered 0 to 2 in declaration order.
 */
using Newtonsoft.Json;
using UnityEngine;

public enum VersionState
{
    Dirty,
    Updated,
    Avaliable
}
