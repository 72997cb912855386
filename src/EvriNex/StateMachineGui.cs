/*
 * Draws a debug panel with a state machine's current state and one button per transition out of
 * it.
 */
using SolleTo.States;
using UnityEngine;

namespace EvriNex {
    public class StateMachineGui {
        StateMachine stateMachine_;
        string title_;

        public StateMachineGui(StateMachine stateMachine, string title) {
            title_ = title;
            stateMachine_ = stateMachine;
        }

        public void OnGui() {
            GUILayout.Label(title_ + ": " + stateMachine_.CurrentState.Name);
            foreach (var transaction in stateMachine_.CurrentState.Transactions) {
                if (GUILayout.Button("Go to " + transaction.Target.Name)) {
                    // Flags the transition as met, then updates the machine within the same click.
                    transaction.pretendToBeFulfilled = true;
                    stateMachine_.Update();
                }
            }
        }
    }
}
