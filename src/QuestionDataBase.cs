/*
 * Loads yes/no question records from text resources and hands them out one at a time for each
 * asking participant, cycling through each list. LoadQuestionDataBase must run first: it stores
 * the participant names, builds the normal pool from one comma-separated file per participant, and
 * builds two judgment pools (minimum and maximum) from one shared file each, where every line
 * names its asker. Each pool is a dictionary from participant name to records, paired with a
 * dictionary of cursors that start at -1, meaning nothing returned yet. ShuffleNormalQuestions
 * reorders only the normal lists and resets every cursor, and the GetNext methods advance a cursor
 * and wrap it to zero.
 */
using UnityEngine;
using System.Collections.Generic;

public class QuestionDataBase{
    /// <summary>
    /// Keyed by the asking participant's name; the matching index dictionary holds the position of
    /// the last record returned from that list.
    /// </summary>
    Dictionary< string,List<QuestionRecord>> normalQuestionRecordsDictionary;
    Dictionary< string,int> normalQuestionIndexeDictionary;

    Dictionary< string,List<QuestionRecord>> judgmentMinimumQuestionRecordsDictionary;
    Dictionary< string,int> judgmentMinimumQuestionIndexeDictionary;

    Dictionary< string,List<QuestionRecord>> judgmentMaximumQuestionRecordsDictionary;
    Dictionary< string,int> judgmentMaximumQuestionIndexeDictionary;

    /// <summary>
    /// The order of these names fixes the order of reaction columns in the normal files and
    /// supplies the keys of every dictionary.
    /// </summary>
    List<string> participantNames;

    /// <summary>
    /// Rebuilds all three pools from scratch; until this has run the dictionaries are null, so
    /// shuffling or asking for a question fails.
    /// </summary>
    public void LoadQuestionDataBase(List<string> _participantNames){
        participantNames=_participantNames;

        //load all normal questions

        LoadNormalQuestions(false);

        //load all judgment minimum questions

        judgmentMinimumQuestionRecordsDictionary=new Dictionary<string, List<QuestionRecord>>();
        judgmentMinimumQuestionIndexeDictionary=new Dictionary<string, int>();

        TextAsset judgmentMinimumQuestions=Resources.Load<TextAsset> ("Data/judgment_minimum_questions_database");
        LoadJudgmentQuestions(judgmentMinimumQuestions.text,judgmentMinimumQuestionRecordsDictionary,judgmentMinimumQuestionIndexeDictionary);

        //load all judgment maximum questions

        judgmentMaximumQuestionRecordsDictionary=new Dictionary<string, List<QuestionRecord>>();
        judgmentMaximumQuestionIndexeDictionary=new Dictionary<string, int>();

        TextAsset judgmentMaximumQuestions=Resources.Load<TextAsset> ("Data/judgment_maximum_questions_database");
        LoadJudgmentQuestions(judgmentMaximumQuestions.text,judgmentMaximumQuestionRecordsDictionary,judgmentMaximumQuestionIndexeDictionary);
    }

    /// <summary>
    /// Validation only writes log messages; parsing still runs afterwards, so bad data still throws
    /// from int.Parse. Records from all files are gathered in one list and distributed by asker
    /// only after every key exists.
    /// </summary>
    void LoadNormalQuestions(bool validate){
        normalQuestionRecordsDictionary=new Dictionary<string, List<QuestionRecord>>();
        normalQuestionIndexeDictionary=new Dictionary<string, int>();

        List <QuestionRecord> normalQuestionRecords=new List<QuestionRecord>();

        for (int participantIndex=0;participantIndex<participantNames.Count;participantIndex++) {
            // The resource path is built from the lower-cased participant name between a fixed
            // prefix and suffix.
            string fileName="Data/"+participantNames[participantIndex].ToLower()+"_normal_question_database";
            TextAsset file=Resources.Load<TextAsset> (fileName);

            //split datafile.
            string[] separationText=file.text.Split('\n');
            string[] dataEntries;

            //validating data file
            if(validate){
                Debug.Log("validation : "+fileName+" has "+separationText.Length+" lines.");
            }

            // Every piece produced by the newline split becomes a record, so the files must hold
            // no blank lines and no trailing newline; a short line has no column 1 and makes the
            // parse below throw.
            for(int line=0; line < separationText.Length ; line++){
                dataEntries=separationText[line].Split(',');

                //error handling

                if(validate){
                    // The fixed 11 equals 1 + 2 × 5 columns, the width of a line for five
                    // participant names.
                    if(dataEntries.Length<11){
                        Debug.Log("error : line "+(line+1)+" : "+fileName+" has only "+dataEntries.Length+".");
                    }
                }

                QuestionRecord questionRecord=new QuestionRecord();

                if(validate){
                    if(string.IsNullOrEmpty(dataEntries[0])){
                        Debug.Log("error : line "+(line+1)+" : "+fileName+" question is empty.");
                    }
                }

                questionRecord.question=dataEntries[0];
                // Decision texts are always empty for records built here.
                questionRecord.yesDecisionText=string.Empty;
                questionRecord.noDecisionText=string.Empty;
                questionRecord.askedBy=participantNames[participantIndex];
                questionRecord.participantReactions=new List<ParticipantReaction>();

                // Column 0 is the question text; each participant then takes two columns, yes
                // first and then no. For names A and B, the line "Q,1,-2,0,3" gives A yes 1 and no
                // -2, and B yes 0 and no 3.
                int column=1;
                for(int partipantCount=0;partipantCount<participantNames.Count;partipantCount++){
                    ParticipantReaction participantReaction=new ParticipantReaction();
                    participantReaction.participantName=participantNames[partipantCount];
                    // Validation accepts values from -3 to 3 inclusive and only logs values that
                    // fail.
                    if(validate){
                        int valueToValidate;
                        bool isNumber=false;
                        for(int i=0;i<2;i++){
                            isNumber=int.TryParse(dataEntries[column+i],out valueToValidate);
                            if(!isNumber){
                                Debug.Log("error : line "+(line+1)+" : "+fileName+" column "+(column+i )+" value is not a number.");
                            } else if(valueToValidate<-3|| valueToValidate>3){
                                Debug.Log("error : line "+(line+1)+" : "+fileName+" column "+(column+i )+" value out of range.");
                            } else {

                            }
                        }
                    }
                    // The post-increment reads the current column and then advances it, so these
                    // two lines must stay in this order.
                    participantReaction.valueIfYes=int.Parse(dataEntries[column++]);
                    participantReaction.valueIfNo=int.Parse(dataEntries[column++]);
                    questionRecord.participantReactions.Add(participantReaction);
                }
                normalQuestionRecords.Add(questionRecord);
            }

            // Dictionary.Add throws on a duplicate participant name.
            normalQuestionRecordsDictionary.Add(participantNames[participantIndex],new List<QuestionRecord>());
            // Starting at -1 lets the first GetNextNormalQuestion call step to index 0.
            normalQuestionIndexeDictionary.Add(participantNames[participantIndex],-1);
        }

        foreach (QuestionRecord questionRecord in normalQuestionRecords) {
            normalQuestionRecordsDictionary[questionRecord.askedBy].Add(questionRecord);
        }

    }

    /// <summary>
    /// Fills the two dictionaries passed in, in place. Each line is "question,asker"; further
    /// columns are ignored and no reactions are created.
    /// </summary>
    void LoadJudgmentQuestions(string questionData,Dictionary< string,List<QuestionRecord>> questionRecordsDictionary,Dictionary< string,int> questionIndexeDictionary){
        List <QuestionRecord> judgmentQuestionRecords=new List<QuestionRecord>();

        //split datafile.
        string[] separationText=questionData.Split('\n');
        string[] dataEntries;

        //load judgment questions

        for(int line=0; line < separationText.Length ; line++){
            dataEntries=separationText[line].Split(',');
            QuestionRecord questionRecord=new QuestionRecord();
            questionRecord.question=dataEntries[0];
            questionRecord.yesDecisionText=string.Empty;
            questionRecord.noDecisionText=string.Empty;
            // The asker must match a participant name exactly, with no trailing carriage return,
            // or the lookup at the end throws KeyNotFoundException.
            questionRecord.askedBy=dataEntries [1];
            questionRecord.participantReactions=new List<ParticipantReaction>();

            judgmentQuestionRecords.Add(questionRecord);
        }

        //make dictionary for judgment questions

        for (int participantIndex=0;participantIndex<participantNames.Count;participantIndex++) {
            // Every participant gets an entry even with no judgment questions, so lookups by any
            // known name succeed.
            questionRecordsDictionary.Add(participantNames[participantIndex],new List<QuestionRecord>());
            questionIndexeDictionary.Add(participantNames[participantIndex],-1);
        }

        foreach (QuestionRecord questionRecord in judgmentQuestionRecords) {
            questionRecordsDictionary[questionRecord.askedBy].Add(questionRecord);
        }
    }

    public void ShuffleNormalQuestions(){
        // The keys are copied into a list so the loops below assign dictionary entries without
        // enumerating the dictionary itself.
        List<string> names=new List<string>(normalQuestionIndexeDictionary.Keys);

        for(int participantIndex=0;participantIndex<names.Count;participantIndex++){
            List<QuestionRecord> records=normalQuestionRecordsDictionary[names[participantIndex]];
            // Five passes, each swapping every position with a random position in the list; the
            // list is reordered in place.
            for(int i=0;i<5;i++){

                for(int index=0;index<records.Count;index++){
                    // The integer overload of Random.Range excludes its upper bound, so the index
                    // is always between 0 and Count - 1.
                    int replacingItemIndex=Random.Range(0,records.Count);
                    QuestionRecord temp=records[index];
                    records[index]=records[replacingItemIndex];
                    records[replacingItemIndex]=temp;
                }

            }
            normalQuestionRecordsDictionary[names[participantIndex]]=records;
        }


        // All three cursors go back to -1, so the next game starts at the first record of each
        // list; judgment lists keep their file order.
        for(int i=0;i<names.Count;i++){
            //reset indexes for new game

            normalQuestionIndexeDictionary[names[i]]=-1;
            judgmentMinimumQuestionIndexeDictionary[names[i]]=-1;
            judgmentMaximumQuestionIndexeDictionary[names[i]]=-1;
        }
    }

    public QuestionRecord GetNextNormalQuestion(string participantName){
        normalQuestionIndexeDictionary[participantName]++;

        // With three records the cursor returns 0, 1, 2 and then wraps from 3 back to 0. An empty
        // list still throws: the cursor is set to 0 and indexing [0] fails.
        if(normalQuestionIndexeDictionary[participantName]>=normalQuestionRecordsDictionary[participantName].Count){
            normalQuestionIndexeDictionary[participantName]=0;
        }

        return normalQuestionRecordsDictionary[participantName][normalQuestionIndexeDictionary[participantName]];
    }

    /// <summary>
    /// Same cursor-and-wrap pattern over the judgment-minimum pool; a name not in the participant
    /// list throws KeyNotFoundException.
    /// </summary>
    public QuestionRecord GetNextJudgmentMinimumQuestion(string participantName){
        judgmentMinimumQuestionIndexeDictionary[participantName]++;

        if(judgmentMinimumQuestionIndexeDictionary[participantName]>=judgmentMinimumQuestionRecordsDictionary[participantName].Count){
            judgmentMinimumQuestionIndexeDictionary[participantName]=0;
        }

        return judgmentMinimumQuestionRecordsDictionary[participantName][judgmentMinimumQuestionIndexeDictionary[participantName]];
    }

    /// <summary>
    /// Same cursor-and-wrap pattern over the judgment-maximum pool.
    /// </summary>
    public QuestionRecord GetNextJudgmentMaximumQuestion(string participantName){
        judgmentMaximumQuestionIndexeDictionary[participantName]++;

        if(judgmentMaximumQuestionIndexeDictionary[participantName]>=judgmentMaximumQuestionRecordsDictionary[participantName].Count){
            judgmentMaximumQuestionIndexeDictionary[participantName]=0;
        }

        return judgmentMaximumQuestionRecordsDictionary[participantName][judgmentMaximumQuestionIndexeDictionary[participantName]];
    }
}
