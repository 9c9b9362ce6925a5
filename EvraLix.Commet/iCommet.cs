using EvraLix.Assembler;

namespace EvraLix.Commet {
    /// <summary>
    /// This interface is used to support diferent commets for 
    /// the same Machine (Save and load adresses can changed)
    /// </summary>
    interface iCommet {
        /// <summary>
        /// startPos is where the first word is placed; machines may differ in load address.
        /// </summary>
        void Load_Program(Word[] words,int startPos);
        /// <summary>
        /// Steps the machine through one instruction.
        /// </summary>
        void Next_Instruction();
        void Go_Last_Instruction();
        bool CanForward();
    }
}
