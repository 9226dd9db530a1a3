/*
 * Holds one vocabulary entry: a French meaning, a kanji form, a reading and the script it is
 * mainly written in, with getters for the three texts.
 */
using System;

namespace VocListGenerator {
    public enum EcriturePrincipale
    {
        KANJI,
        HIRAGANA,
        KATAKANA,
        MIXED
    }

    public class Word {
        private String français;
        private String kanji;
        private String prononciation;
        public EcriturePrincipale type;

        public String info_sup { get; set; }

        /// <summary>
        /// The script is set to KANJI whatever the texts are.
        /// </summary>
        public Word(String fr, String kanji, String prononciation) {
            français = fr;
            this.kanji = kanji;
            this.prononciation = prononciation;
            this.type = EcriturePrincipale.KANJI;
        }
        /// <summary>
        /// Leaves the kanji null, so GetKanji returns null for words built this way.
        /// </summary>
        public Word(String fr, String prononciation, EcriturePrincipale e){
            français = fr;
            this.prononciation = prononciation;
            this.type = e;
        }

        public String GetFrançais(){
            return français;
        }

        public String GetPronciation(){
            return prononciation;
        }

        public String GetKanji(){
            return kanji;
        }
    }
}
