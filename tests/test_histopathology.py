"""Job 3: the histopathology laboratory request print."""
from conftest import print_area, sign_in


def request_print(data, prslno):
    return print_area(sign_in(user="nurse mary"), Print="Histopathology", ptno=data["pt"], Pt_No=data["pt"], ipno=data["ip"],
                      pdcode="PD1", docode=data["doc"], Prslno=prslno, NpdCode="7")[0]


def test_request_prints_every_section_doctor_patient_and_user(data):
    html = request_print(data, "1")
    for text in ("HISTOPATHOLOGY LABORATORY", "Test General Hospital", "History & Clinical Findings", "Lump &lt;b&gt;2cm&lt;/b&gt;",
                 "Radiology Findings", "USG mass", "Endoscopy/Laparoscopy/Surgical Findings", "Scope clear",
                 "Clinical Diagnosis : <strong>Fibroadenoma</strong>", "Operation date: </h4>12/12/2026", "Tissue Specimen",
                 "Breast tissue", "Comments (if any)", "Urgent please", "Dr. Ann Lee", "MBBS, MD", "Urology",
                 "Printed by : Nurse Mary", "<strong>John Test</strong>", "<strong>B-7</strong>"):
        assert text in html
    for n, word in enumerate(("one", "two", "three", "four", "five", "six", "seven", "eight", "nine"), 1):
        assert f"<b>{n}</b>" in html and "Spec " + word in html


def test_request_with_empty_sections_prints_without_them(data):
    html = request_print(data, "2")
    assert "Dr. Ann Lee" in html and "<strong>John Test</strong>" in html
    for heading in ("History & Clinical Findings", "Radiology Findings", "Endoscopy", "Operation date", "Tissue Specimen",
                    "<b>1</b>", "Comments (if any)", "[Clinical]"):
        assert heading not in html
