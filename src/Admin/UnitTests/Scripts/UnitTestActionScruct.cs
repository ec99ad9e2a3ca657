/*
 * A test is a name, a description and a list of actions, each pairing an action type and payload
 * with a TestStepResult.
 */
using Assets.Logic.LogicBushido.Action;

namespace Assets.Admin.UnitTests.Scripts
{
    public class UnitTestSaveActionScruct
    {
        public string Id;
        public ActionType ActionType;
        /// <summary>
        /// Typed as object, so any payload can be stored here.
        /// </summary>
        public object Data;
        public TestStepResult ShouldBeResult;
    }


    public class UnitTest
    {
        public string TestName;
        public string TestDescription;
        public System.Collections.Generic.List<UnitTestSaveActionScruct> Actions;
    }
}
