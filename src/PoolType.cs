/*
 * Names of spawn pools; PoolUtils looks pools up by the member name, so each must match a
 * registered pool.
 */
using UnityEngine;

public enum PoolType
{
  Level,
  Default
}
