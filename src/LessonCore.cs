/*
 * Base for lessons split into sections: index tracks the current one, and Next and Prev move it
 * within 0..sectionCount-1. At either end they pass to ToolTipsGUI's next or previous lesson, e.g.
 * with 3 sections Next at index 2 calls NextLesson.
 */
using UnityEngine;

public abstract class LessonCore : MonoBehaviour {

    public int index;
    public int sectionCount;

    public abstract void TriggerSection(int section);

    public virtual void NextSection()
    {
        if (index < sectionCount - 1)
        {
            index++;
            TriggerSection(index);
        }
        else
        {
            GameObject.Find("Help Panel").GetComponent<ToolTipsGUI>().NextLesson();
        }
    }

    public virtual void PrevSection()
    {
        if (index > 0)
        {
            index--;
            TriggerSection(index);
        }
        else
        {
            GameObject.Find("Help Panel").GetComponent<ToolTipsGUI>().PreviousLession();
        }
    }

}
