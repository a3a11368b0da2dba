// Stand-in for Fungus's Block: a named list of commands run one after another, each waiting for its Continue().
using System.Collections.Generic;
using UnityEngine;

namespace Fungus
{
    public class Block : MonoBehaviour
    {
        public string blockName = "New Block";

        public List<Command> commandList = new List<Command>();

        public EventHandler eventHandler;

        private bool _executing;

        private Command _activeCommand;

        private int _activeIndex = -1;

        /// <summary>
        /// True while the active command's OnEnter is on the stack; a Continue() arriving then is
        /// left to the running loop instead of starting a nested one.
        /// </summary>
        private bool _entering;

        private bool _continued;

        public bool IsExecuting()
        {
            return _executing;
        }

        public bool Execute()
        {
            if (_executing)
            {
                return false;
            }

            _executing = true;
            for (int i = 0; i < commandList.Count; i++)
            {
                commandList[i].ParentBlock = this;
            }
            // Runs the commands within this call, unlike Fungus, whose Block executes them in a
            // coroutine across frames.
            RunFrom(0);
            return true;
        }

        internal void Continue(Command command)
        {
            if (!_executing || command != _activeCommand)
            {
                return;
            }

            int next = _activeIndex + 1;
            ExitActiveCommand();
            if (_entering)
            {
                _continued = true;
                return;
            }

            RunFrom(next);
        }

        private void RunFrom(int index)
        {
            while (_executing)
            {
                if (index >= commandList.Count)
                {
                    _executing = false;
                    return;
                }

                Command command = commandList[index];
                _activeCommand = command;
                _activeIndex = index;
                command.isExecuting = true;

                _continued = false;
                _entering = true;
                command.OnEnter();
                _entering = false;

                if (!_continued)
                {
                    return;
                }
                index++;
            }
        }

        private void ExitActiveCommand()
        {
            Command command = _activeCommand;
            _activeCommand = null;
            _activeIndex = -1;
            if (command != null)
            {
                command.isExecuting = false;
                command.OnExit();
            }
        }
    }
}
