using EvraLix.Assembler;

namespace EvraLix.Commet {
    /// <summary>
    /// Holds a copy of the program's memory cells and a fixed stack of STACK_LENGTH words that
    /// grows downward from the top index.
    /// </summary>
    public class Memory_Administrator {
        public const int STACK_LENGTH=200;

        private Word[] memory;
        private Word[] stack;

        /// <summary>
        /// -1 marks an empty stack; otherwise it indexes the top word, from STACK_LENGTH-1 down to
        /// 0.
        /// </summary>
        private int iSP = -1;

        public Word[] Memory {
            get { return memory; }
        }

        public Word[] Stack {
            get { return stack; }
        }

        /// <summary>
        /// index of the stack pointer
        /// -1 in the whole program means, that no 
        /// push operation is done yet
        /// </summary>
        public int StackPointer {
            get {
                return iSP;
            }
        }

        public Memory_Administrator(Word[] mem) {         
            // Copies the caller's array so later SetWord calls do not write into it.
            memory = new Word[mem.Length];
            stack = new Word[STACK_LENGTH];

            for (int c = 0; c < memory.Length; c++) {
                memory[c] = mem[c];
            }

            for (int c = 0; c < stack.Length; c++) {   // simple Words as default for the Stack
                stack[c] = new WordSimple(0xffff);
            }
        }

        public Word GetWord(int index) {
            return memory[index];
        }

        public void SetWord(int index, Word word) {
            memory[index] = word;
        }

        public void Push(Word word) {
            // The first push lands on the highest index, 199 with STACK_LENGTH 200.
            if (iSP == -1) {                    // first PUSH operation
                iSP = Memory_Administrator.STACK_LENGTH - 1;
            } else {
                // Index 0 is the last free cell, so a push here would leave the array.
                if (iSP == 0) {
                    throw new StackOutOfBoundsException();
                }
                iSP--;
            }
            stack[iSP] = word;
        }

        public Word Pop() {
            Word word;

            // Popping an empty stack throws rather than returning a default word.
            if (iSP == -1) {                    // first POP operation ?
                throw new StackOutOfBoundsException();
            }

            word = stack[iSP];                  // word on stack
                                                // increment Stack Pointer
            if (iSP == (Memory_Administrator.STACK_LENGTH - 1)) {
                iSP = -1;
            } else {                            // normal value
                iSP++;
            }
            return word;
        }
    }
}
