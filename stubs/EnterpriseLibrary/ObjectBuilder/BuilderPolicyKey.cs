// Stand-in for ObjectBuilder's BuilderPolicyKey, which no package registry serves: the key under
// which the project's PolicyList stores a policy; two keys are equal when all three parts are.
using System;

namespace Microsoft.Practices.ObjectBuilder
{
    public struct BuilderPolicyKey
    {
        private readonly Type policyType;
        private readonly Type typePolicyAppliesTo;
        private readonly string idPolicyAppliesTo;

        public BuilderPolicyKey(Type policyType, Type typePolicyAppliesTo, string idPolicyAppliesTo)
        {
            this.policyType = policyType;
            this.typePolicyAppliesTo = typePolicyAppliesTo;
            this.idPolicyAppliesTo = idPolicyAppliesTo;
        }
    }
}
