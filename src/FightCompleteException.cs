/*
 * Exception that carries how the fight ended; its message is always the same fixed text.
 */
using System;
using UnityEngine;

namespace BeastBreaker
{
    public class FightCompleteException : Exception
    {
        public EndCondition endCondition;

        public FightCompleteException(EndCondition endCondition) : base("BeastBreaker Fight Complete")
        {
            this.endCondition = endCondition;
        }
    }
}
