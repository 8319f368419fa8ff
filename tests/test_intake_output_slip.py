"""Job 1: the intake/output slip of an in-patient, in each of its CallFrom forms."""
import re

from conftest import cell_after, dmy, print_area, sign_in


def slip(data, outlet, **query):
    return print_area(sign_in(outlet), IPNo=data["ip"], pt_no=data["pt"], DoCode=data["doc"], **query)


def test_today_slip_has_header_entries_and_balance(data):
    html, _ = slip(data, data["ward"])
    for text in ("Test General Hospital", "1 Test Road", "*" + data["pt"] + "*", "Mr. John Test", "Dr. Ann Lee", "Urology",
                 "01/12/2026 09:30:00 AM", "Water", "Normal Saline", "Vomitus", dmy(data["today"]) + " 02:00 PM"):
        assert text in html
    assert "colspan='8'" in html and "Bladder Irrgn" not in html and "Glycine" not in html
    assert cell_after(html, "Total Intake Output Balance") == "230"


def test_intake_day_slip_shows_that_day_and_its_infusion(data):
    html, _ = slip(data, data["ward"], CallFrom="InTake", Indate=dmy(data["yday"]))
    assert dmy(data["yday"]) + " 09:00 AM" in html and dmy(data["today"]) not in html
    assert cell_after(html, "Total Intake Output Balance") == "300"
    assert cell_after(html, "Total Infusion/Transfusion") == "250"


def test_pr_slip_shows_latest_day(data):
    html, _ = print_area(sign_in(data["ward"]), IPNo=data["ip_pr"], pt_no=data["pt"], DoCode=data["doc"], CallFrom="PR")
    assert ">123<" in html and ">999<" not in html
    assert cell_after(html, "Total Intake Output Balance") == "100"


def test_nurse_station_slip_has_summary_details_patient_box_and_charts(data):
    html, page = slip(data, data["ward_bl"], CallFrom="PNS")
    assert '<span id="lblPatient">Mr. John Test</span>' in page and '<span id="lblSex">Male</span>' in page
    assert "$('#divPatientDet').show();" in page
    rows = re.findall(r"<tr data-dsslno='(\d+)' data-dsdate='([\d/]+)' title='Click the row for viewing details'>\s*"
                      r"((?:<td[^>]*>[^<]*</td>\s*)+)</tr>", html)
    cells = [(date, re.findall(r"<td[^>]*>([^<]*)</td>", tds)[3:]) for _, date, tds in rows]
    assert cells == [(dmy(data["today"]), ["69", "1900", "1570", "500", "330"]),
                     (dmy(data["yday"]), ["70", "400", "100", "250", "300"])]
    assert "Intake Output Details on " + dmy(data["today"]) in html and "<div id='divdetail'" in html
    assert "colspan='10'" in html and "Glycine" in html and "Bladder Wash" in html
    assert cell_after(html, "Total Intake Output Balance") == "330"
    assert cell_after(html, "Total Infusion/Transfusion") == "500"
    assert html.count("new FusionCharts('MSline'") == 5 and "chart.render('divChart')" in html
    assert "style='display:none;'" in html and "Test General Hospital" not in html


def test_admission_without_entries_says_no_details(data):
    html, _ = print_area(sign_in(data["ward"]), IPNo=data["ip_none"], pt_no=data["pt"], DoCode=data["doc"])
    assert "<td>No details found</td>" in html


def test_entry_of_an_unlisted_item_prints_without_its_name(data):
    html, _ = print_area(sign_in(data["ward"]), IPNo=data["ip_gone"], pt_no=data["pt"], DoCode=data["doc"])
    assert cell_after(html, "Total Intake Output Balance") == "50"
