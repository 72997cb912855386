// Stands in for the Beebyte obfuscator's ObfuscateLiterals attribute (Beebyte.Obfuscator): an
// attribute only, nothing is obfuscated.
using System;

namespace Beebyte.Obfuscator
{
    public sealed class ObfuscateLiteralsAttribute : Attribute
    {
    }
}
